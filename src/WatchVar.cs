/*
 * Typed wrapper around WatchVarBase's untyped _value, casting to T on read.
 */
using UnityEngine;

public class WatchVar<T> : WatchVarBase {
    public WatchVar(string name) : base(name) { }
    public WatchVar(string name, T val) : base(name, val) { }

    public T Value {
        get { return (T)_value; }
        set { this._value = value; }
    }   
}
