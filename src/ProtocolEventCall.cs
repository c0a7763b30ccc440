/// <summary>
/// A socket process's handler for one packet id (its _rec_X methods).
/// </summary>
public delegate void ProtocolEventCall();
