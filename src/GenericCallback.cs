/*
 * A callback that takes and returns nothing, used by screens to hand control to whoever opened them.
 */
public delegate void GenericCallback();
