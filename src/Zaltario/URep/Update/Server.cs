using System.Collections.Generic;
using Zaltario.UBase;

namespace Zaltario.URep {
	namespace Update {
		/// <summary>
		/// An Update service: derive from this, implement each operation, and pass it to
		/// Schema.ConnectAsServer. Each operation gives its result and the faults met on the way.
		/// </summary>
		public abstract class Server {
			public abstract bool set_object_model_by_name(Schema schema, UObject obj, Symbol new_model, string name, out List<string> faults);
			public abstract bool remove_object_model(Schema schema, UObject obj, Symbol old_model, out List<string> faults);
		}
	}
}
