/*
 * Carries one assertion as a value: its type symbol, the object it concerns, a timestamp and its
 * values as an opaque blob; the constructor just copies the four arguments.
 */
using System;

using Zaltario.UBase;
using Zaltario.UCell;

namespace Zaltario.UAssertionStore {
    public struct AssertionRow {
        public Symbol assertion_type_;
        public UObject where_;
        public DateTime when_;
        public Blob values_;
        public AssertionRow(Symbol assertion_type_,
                                UObject where_,
                                DateTime when_,
                                Blob values_) {
            this.assertion_type_ = assertion_type_;
            this.where_ = where_;
            this.when_ = when_;
            this.values_ = values_;
        }
    }
}
