// A window's back-button handler; true when it handled the return.
public delegate bool BoolDelegate();
