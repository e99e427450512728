/*
 * Holds one process-wide configuration Schema, built and connected as a client in the static
 * constructor, so every reader of AssertionConfiguration.Schema shares that single connection.
 */
using System;
using System.Runtime.CompilerServices;

using Zaltario.UBase;              // Id, Symbol, Blob, Inheritance, Exception, Logging
using Zaltario.UAssertionStore;    // Core datatypes: Tuple{2,3,4,5}, AssertionRow
using Zaltario.UAssertionStore.Configuration; // Configuration tables.
using Zaltario.UAssertionStore.Data; // PartitionSchema.

using UNET.Marshalling;            // UBinaryReader/Writer

using MWConfSchema =                 // Type schemas
    Zaltario.UAssertionStore.Configuration.Schema;

namespace Zaltario.UDMAPI
{
    public static class AssertionConfiguration
    {
        private static readonly MWConfSchema schema;
        public static MWConfSchema Schema { get { return schema; } }

        /// <summary>
        /// Runs once, on first use of the class; if construction or ConnectAsClient throws, later
        /// accesses get a TypeInitializationException.
        /// </summary>
        static AssertionConfiguration()
        {
            schema = new Zaltario.UAssertionStore.Configuration.Schema(false);
            schema.ConnectAsClient();
       }
    }
}
