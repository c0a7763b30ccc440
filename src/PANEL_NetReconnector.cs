using UnityEngine;

/// <summary>
//  PANEL_NetReconnector.cs: asks whether to connect to the game server again after a failed connect (kept across scenes).
/// </summary>

public class PANEL_NetReconnector : MonoBehaviour
{
    public static PANEL_NetReconnector Instance;

    public UILabel ulMessage;
    public UILabel ulYes;
    public UILabel ulNo;

    /// <summary>
    /// One-shot callback: YES to try again, NO to give up.
    /// </summary>
    public delegate void OnQA_Ack(QA_ACK ack);
    OnQA_Ack OnAck;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if ( OnAck == null )
        {
            EnableWindow(false);
        }
    }

    void EnableWindow(bool onOff)
    {
        this.transform.localPosition = new Vector3(0, 0, onOff ? -150 : 10);
        this.gameObject.SetActive(onOff);
    }

    public void MessageYesNo(string msg, OnQA_Ack eventAck)
    {
        ulMessage.text = msg;
        ulYes.text = LTEXTUI.get(LTEXTUIIDX.COMMON_B_OK);
        ulNo .text = LTEXTUI.get(LTEXTUIIDX.COMMON_B_CANCEL);
        OnAck = eventAck;
        EnableWindow(true);
    }

    void OnYes()
    {
        Answer(QA_ACK.YES);
    }

    void OnNo()
    {
        Answer(QA_ACK.NO);
    }

    void Answer(QA_ACK ack)
    {
        // Copied first: the callback may ask again with a new one.
        OnQA_Ack pEvent = OnAck;
        OnAck = null;
        EnableWindow(false);

        pEvent(ack);
    }
}
