/*
 * Holds the definition of one assertion type as a plain value: the type symbol, its partition and
 * cellular level, the maximum age, the accepted value types and a user-data visibility setting.
 * The constructor copies each argument into the field of the same name.
 */
using System;
using System.Collections.Generic;

using Zaltario.UBase;
using Zaltario.UCell;

namespace Zaltario.UAssertionStore {
    public struct AssertionDefinition {
        public Symbol assertion_type_;
        public Symbol partition_;
        public Symbol cellular_level_;
        public TimeSpan maximum_age_;
        /// <summary>
        /// Because this is a struct holding a List reference, copies of a definition share one
        /// list, so a change made through one copy shows in all of them.
        /// </summary>
        public List<Symbol> value_types_;
        public UserDataVisible user_data_visible_;
        public AssertionDefinition( Symbol assertion_type_,
                                    Symbol partition_,
                                    Symbol cellular_level_,
                                    TimeSpan maximum_age_,
                                    List<Symbol> value_types_,
                                    UserDataVisible user_data_visible_) {
            this.assertion_type_ = assertion_type_;
            this.partition_ = partition_;
            this.cellular_level_ = cellular_level_;
            this.maximum_age_ = maximum_age_;
            this.value_types_ = value_types_;
            this.user_data_visible_ = user_data_visible_;
        }
    }
}
