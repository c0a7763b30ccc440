using System.Collections.Generic;

/// <summary>
/// CONNECTREQ (4003): the login answer: notice info (the client's IP), the player's options and the
/// weekly ranking list, best first.
/// </summary>
public class R_INFO_CONNECTREQ
{
    public stINFO_NOTICE stNOTICEINFO;
    public stINFO_MYOPTION stMYOPTION;
    public List<stINFO_RANKINFO> lRANKLIST;

    public R_INFO_CONNECTREQ(ByteBuffer[] bBuffer)
    {
        stNOTICEINFO = new stINFO_NOTICE();
        stNOTICEINFO.set(bBuffer);
        stMYOPTION = new stINFO_MYOPTION();
        stMYOPTION.set(bBuffer);

        lRANKLIST = new List<stINFO_RANKINFO>();
        int num = PKMAKER.get_Long(bBuffer);
        for (int i = 0; i < num; i++)
        {
            stINFO_RANKINFO unit = new stINFO_RANKINFO();
            unit.set(bBuffer);
            lRANKLIST.Add(unit);
        }
    }
}
