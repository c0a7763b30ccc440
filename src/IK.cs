/// <summary>
/// The one list of packet ids. A request goes under the id of its reply. The socket processes'
/// tables take 4000..5023; the card-room packets (15xx) keep their ids in their comments. No
/// UnityEngine: the stand-in server links this file.
/// </summary>
public enum IK
{
    // connection
    CONNECTED               = 4000,
    INFO_CONNECTED          = 4000,
    CONNECTEDEND            = 4001,
    INFO_CONNECTEDEND       = 4001,
    CONNECTREQ              = 4003,
    REQERR                  = 4012,
    INFO_WARNING            = 4012,

    // information requests
    INFO_MYPAGEREQ          = 4017,
    NEWSREQ                 = 4029,
    EVENTREQ                = 4031,
    VERSIONINFOREQ          = 4039,
    SETPUSHMESSAGE          = 4080,

    // friends and messages
    INFO_MSGLISTREQ         = 4100,
    INFO_SENDMESSAGE        = 4101,
    INFO_DELMESSAGE         = 4102,
    INFO_USERINFOREQ        = 4103,
    INFO_FRIENDLISTREQ      = 4104,
    INFO_FRIENDLISTADD      = 4105,
    INFO_BLOCKLISTREQ       = 4106,
    INFO_BLOCKFRIEND        = 4107,
    INFO_FINDFRIEND         = 4108,
    INFO_SENDUSERLIKE       = 4109,
    INFO_CHECKINCHANNEL     = 4110,

    // store
    INFO_SHOPINFOREQ        = 4120,
    INFO_REFRESHMINIUSERINFO = 4121,
    INFO_PURCHASINGREQ      = 4122,
    INFO_PLAYITEMINFOREQ    = 4123,
    INFO_IABPENDINGCHECK    = 4124,
    INFO_SAVETRANSACTION    = 4125,

    // main home
    INFO_MAINHOMEREQ        = 4130,
    INFO_PLAYITEMREQ        = 4131,
    INFO_GAMESTART          = 4132,
    INFO_GAMERESULT         = 4133,
    INFO_GOLDBOXREC         = 4134,
}
