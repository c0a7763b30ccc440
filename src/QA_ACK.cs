/// <summary>
//  QA_ACK.cs: the answer of a yes/no question (PANEL_NetReconnector, PANEL_QAReconnect).
/// </summary>

public enum QA_ACK
{
    YES,
    NO,
}
