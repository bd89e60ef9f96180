// Stand-in for the EZ GUI UI kit's EZInputDelegate (not the real kit).
public delegate void EZInputDelegate(ref POINTER_INFO ptr);
