/*
 * Drives a Unity screen that logs in to Facebook on Android, shows the user's own profile and a
 * friend list, posts messages, and lists phone contacts. Start asks the Android side for contacts,
 * initialises the SDK, then after a timed step either fetches the profile or logs in. A successful
 * login also leads to the profile request, and the profile handler chains the friends request.
 * Both graph handlers set callbackEventID before passing their result to
 * ResultLoggerToUILabel.logObject, and CallBackFromResultLogger routes each key/value pair it
 * receives by that id into FBUserManager and into NGUI rows. Status text goes to ulMessage and
 * ulDebug throughout.
 */
using UnityEngine;

public class FacebookMain : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the last instance to run Awake replaces any earlier one.
    /// </summary>
    public static FacebookMain      Instance;
    /// <summary>
    /// One row prefab serves both the friend grid and the phone-book grid. The code expects it to
    /// carry a UIButton, a UIButtonMessage, children named NAME and TEL, and a UITexture.
    /// </summary>
    public GameObject               pfFriendItem;
    public UIGrid                   upFriends;
    public UIGrid                   upPhoneBooks;
    public UITexture                utMyPhoto;
    public UILabel                  ulMyName;
    public UILabel                  ulMessage;
    public UILabel                  ulDebug;
    public UIInput                  uiPostMsg;
    public UIInput                  uiInviteMsg;

    /// <summary>
    /// Selects how CallBackFromResultLogger treats incoming pairs: 1 for the user's own profile, 2
    /// for friends, and 0 after a post, which matches neither branch, so those pairs are ignored.
    /// </summary>
    private int                     callbackEventID;
    /// <summary>
    /// Name of the nested table last reported through CallBackFromResultLoggerHashtable. An empty
    /// value means top-level profile fields, and "hometown" means the hometown sub-table.
    /// </summary>
    private string                  hashTableName   = string.Empty;

    /// <summary>
    /// Counts the friend rows added since the last friends response; it is passed to AddFriend
    /// starting at 1.
    /// </summary>
    private int                     friend_count    = 0;
    /// <summary>
    /// friend_id and friend_name collect one friend's pairs across separate callbacks until both
    /// are set.
    /// </summary>
    private string                  friend_id       = string.Empty;
    private string                  friend_name     = string.Empty;
    private string                  friend_picture_url  = string.Empty;
    private string                  facebook_APP_ID = "YOUR_FACEBOOK_APP_ID";
    /// <summary>
    /// Target of FB_invite_message: either the first friend loaded or the one picked in
    /// OnSelectFriend. While it is empty, invites are refused.
    /// </summary>
    private string                  selectFriendID  = string.Empty;


    void Awake()
    {
        Instance    = this;
    }
	// Use this for initialization
	void Start () 
    {
        // Hands the status label to the result logger before anything is logged.
        ResultLoggerToUILabel.ulMsg = ulMessage;
        SetDebugMessage(" ");

        friend_count    = 0;
        friend_id       = string.Empty;
        friend_name     = string.Empty;
        friend_picture_url  = string.Empty;

        // Unity runs OnEnable before Start, so AddPhoneBook is already subscribed to the contact
        // callback when this request goes out.
        OnGetPhoneDB();


        // Must be assigned before FB_initialize, which passes it to FacebookAndroid.init.
        facebook_APP_ID = gPTBuffer.FacebookAppId;

        FB_initialize();
        // The session check is scheduled through AniTickMgr by method name rather than called
        // here, so it runs after initialisation on a later callback.
        AniTickMgr.Instance.UTIL_TimeCallBack(gameObject, "Start_Step_1", 0, 0.1f);
        
       
	}

    

    void Start_Step_1(int id)
    {
        Debug.Log("Start_Step_1:"+id);
        // An existing session skips login and goes straight to the profile; otherwise login is
        // scheduled as one more delayed step.
        if(FB_isValid())
        {
            FB_me();
        }
        else
        {
            AniTickMgr.Instance.UTIL_TimeCallBack(gameObject, "Start_Step_2", 0, 0.1f);
        }
    }

    void Start_Step_2(int id)
    {
        Debug.Log("Start_Step_2:" + id);
        FB_login();
    }


    void OnEnable()
    {
        // Every subscription here has a matching removal in OnDisable. Keep the two lists paired,
        // so that a disabled object receives no callbacks and re-enabling does not add a duplicate
        // handler.
        FacebookManager.loginSucceededEvent += facebookLogin;
        FacebookManager.loginFailedEvent += facebookLoginFailed;
        FacebookManager.loggedOutEvent += facebookDidLogoutEvent;
        FacebookManager.accessTokenExtendedEvent += facebookDidExtendTokenEvent;
        FacebookManager.sessionInvalidatedEvent += facebookSessionInvalidatedEvent;
        FacebookManager.dialogCompletedEvent += facebookDialogCompleted;
        FacebookManager.dialogCompletedWithUrlEvent += facebookDialogCompletedWithUrl;
        FacebookManager.dialogDidNotCompleteEvent += facebookDialogDidntComplete;
        FacebookManager.dialogFailedEvent += facebookDialogFailed;
        FacebookManager.customRequestReceivedEvent += facebookReceivedCustomRequest;
        FacebookManager.customRequestFailedEvent += facebookCustomRequestFailed;
        FacebookManager.facebookComposerCompletedEvent += facebookComposerCompletedEvent;

        // Each contact string raised by the Android side goes to AddPhoneBook, which adds one row
        // for it.
        JavaCallTest.Instance.OnCallBackPhoneBookDB    += AddPhoneBook;
    }            
    

    void OnDisable()
    {
        // Remove all the event handlers
        FacebookManager.loginSucceededEvent -= facebookLogin;
        FacebookManager.loginFailedEvent -= facebookLoginFailed;
        FacebookManager.loggedOutEvent -= facebookDidLogoutEvent;
        FacebookManager.accessTokenExtendedEvent -= facebookDidExtendTokenEvent;
        FacebookManager.sessionInvalidatedEvent -= facebookSessionInvalidatedEvent;
        FacebookManager.dialogCompletedEvent -= facebookDialogCompleted;
        FacebookManager.dialogCompletedWithUrlEvent -= facebookDialogCompletedWithUrl;
        FacebookManager.dialogDidNotCompleteEvent -= facebookDialogDidntComplete;
        FacebookManager.dialogFailedEvent -= facebookDialogFailed;
        FacebookManager.customRequestReceivedEvent -= facebookReceivedCustomRequest;
        FacebookManager.customRequestFailedEvent -= facebookCustomRequestFailed;
        FacebookManager.facebookComposerCompletedEvent -= facebookComposerCompletedEvent;

        JavaCallTest.Instance.OnCallBackPhoneBookDB    -= AddPhoneBook;
    }

    #region login

    
    void facebookLogin()
    {
         SetMessage("Successfully logged in to Facebook");
         // Login success continues the same chain as a valid session at start: profile first, then
         // friends.
         FB_me();
    }
    
    
    void facebookLoginFailed( string error )
    {
        SetMessage("Facebook login failed: " + error);
    }
    
    
    void facebookDidLogoutEvent()
    {
        SetMessage("facebookDidLogoutEvent");
    }
    
    
    void facebookDidExtendTokenEvent(System.DateTime newExpiry)
    {
        SetMessage("facebookDidExtendTokenEvent: " + newExpiry);
    }
    
    
    void facebookSessionInvalidatedEvent()
    {
        SetMessage("facebookSessionInvalidatedEvent");
    }
    
    

    #endregion


    #region dialogs

    void facebookDialogCompleted()
    {
        SetMessage("facebokDialogCompleted");
    }


    void facebookDialogCompletedWithUrl( string url )
    {
        SetMessage("facebookDialogCompletedWithUrl: " + url);
    }
    
    
    void facebookDialogDidntComplete()
    {
        SetMessage("facebookDialogDidntComplete");
    }
    
    
    void facebookDialogFailed( string error )
    {
        SetMessage("facebookDialogFailed: " + error);
    }

    #endregion


    #region custom request

    void facebookReceivedCustomRequest( object obj )
    {
        SetMessage("facebookReceivedCustomRequest");
    }


    void facebookCustomRequestFailed( string error )
    {
        SetMessage("facebookCustomRequestFailed failed: " + error);
    }

    #endregion


    #region feed dialog callbacks

    void facebookComposerCompletedEvent( bool didSucceed )
    {
        SetMessage("facebookComposerCompletedEvent did succeed: " + didSucceed );
    }

    #endregion

    ////////////////////////////////////////////////////////////////
    /// Utils

    public void SetMessage(string msg)
    {
        ulMessage.text   = msg;
    }
    public void AddMessage(string msg)
    {
        ulMessage.text   += "\n" + msg;
    }
    public void SetDebugMessage(string msg)
    {
        ulDebug.text   = msg;
    }
    public void AddDebugMessage(string msg)
    {
        ulDebug.text   += "\n" + msg;
    }
    /// <summary>
    /// Profile response handler. On success it clears the stored profile, marks incoming pairs as
    /// profile data, logs the result, and only then asks for friends, so the friend list loads only
    /// after a successful profile load. On error the chain stops here.
    /// </summary>
    private void completionHandler(string error, object result) 
    {
        if(error != null) 
        {
            SetMessage( "completionHandler : error# " + error );
        } 
        else
        {
            // Set before logObject so that the pairs CallBackFromResultLogger receives are read as
            // profile fields.
            callbackEventID = 1;
            SetDebugMessage(" ");

            // Clearing first matters because each profile field below is written only while it is
            // still empty.
            FBUserManager.Instance.ResetMyInfo();
            ResultLoggerToUILabel.logObject(result);


            FB_friends();
        }
    }

    /// <summary>
    /// Friends response handler: it resets the friend accumulator, the selection and the on-screen
    /// list, then switches routing to friend mode before the result is logged.
    /// </summary>
    private void friendsCompletionHandler(string error, object result) 
    {
        if(error != null) 
        {
            SetMessage( "completionHandler : error# " + error );
        } 
        else
        {
            callbackEventID     = 2;
            SetDebugMessage(" ");

            friend_count        = 0;
            friend_id           = string.Empty;
            friend_name         = string.Empty;
            friend_picture_url  = string.Empty;
            // Cleared together with the list, so an invite cannot target a friend from the
            // previous response; the first new friend fills it again.
            selectFriendID      = string.Empty;

            ResetFriends();
            ResultLoggerToUILabel.logObject(result);
        }
    }

    /// <summary>
    /// Records which nested table the following pairs belong to; profile routing compares it with
    /// "hometown" and with the empty string.
    /// </summary>
    public void CallBackFromResultLoggerHashtable(string name)
    {
        hashTableName   = name;
    }

    /// <summary>
    /// Handles one key/value pair per call. In profile mode each field is filled only once after
    /// ResetMyInfo, so the first value seen for a key wins and later pairs with the same key are
    /// ignored. Pairs from any table other than the top level or hometown are dropped.
    /// </summary>
    public void CallBackFromResultLogger( string key, string Value )
    {
        if (callbackEventID == 1)
        {
            // Hometown has its own id and name, which the table-name check keeps apart from the
            // user's id and name below.
            if(hashTableName.Equals ("hometown"))
            {
                if (key.Equals ("id"))
                {
                    if (FBUserManager.myInfo.hometown_id.Length == 0)
                        FBUserManager.myInfo.hometown_id = Value;
                }
                else if(key.Equals("name"))
                {
                    if (FBUserManager.myInfo.hometown_name.Length == 0)
                        FBUserManager.myInfo.hometown_name = Value;
                }
            }
            else if(hashTableName.Length == 0)
            {
                if (key.Equals ("last_name"))
                {
                    if (FBUserManager.myInfo.last_name.Length == 0)
                        FBUserManager.myInfo.last_name = Value;
                }
                else if (key.Equals ("username"))
                {
                    if (FBUserManager.myInfo.username.Length == 0)
                        FBUserManager.myInfo.username = Value;
                }
                else if (key.Equals ("verified"))
                {
                    if (FBUserManager.myInfo.verified.Length == 0)
                        FBUserManager.myInfo.verified = Value;
                }
                else if (key.Equals ("name"))
                {
                    if (FBUserManager.myInfo.name.Length == 0)
                    {
                        FBUserManager.myInfo.name   = Value;
                        ulMyName.text               = Value;      
                    }
                }
                else if (key.Equals ("timezone"))
                {
                    if (FBUserManager.myInfo.timezone.Length == 0)
                        FBUserManager.myInfo.timezone = Value;
                }
                else if (key.Equals ("birthday"))
                {
                    if (FBUserManager.myInfo.birthday.Length == 0)
                        FBUserManager.myInfo.birthday = Value;
                }
                else if (key.Equals ("locale"))
                {
                    if (FBUserManager.myInfo.locale.Length == 0)
                        FBUserManager.myInfo.locale = Value;
                }
                else if (key.Equals ("update_time"))
                {
                    if (FBUserManager.myInfo.update_time.Length == 0)
                        FBUserManager.myInfo.update_time = Value;
                }
                else if (key.Equals ("id"))
                {
                    if (FBUserManager.myInfo.id.Length == 0)
                    {
                        FBUserManager.myInfo.id             = Value;
                        // Storing the id also sets actionMode to 1 and requests the graph picture
                        // for this id into utMyPhoto. The label passed is myInfo.name as it stands
                        // now, which is empty if no name pair arrived first.
                        FBUserManager.myInfo.actionMode     = 1;
                        FBPictureManager.Instance.reqPicture(0, true, FBUserManager.myInfo.name, "https://graph.facebook.com/"+Value+"/picture", utMyPhoto,50,50);
                    }
                }
                else if (key.Equals ("link"))
                {
                    if (FBUserManager.myInfo.link.Length == 0)
                        FBUserManager.myInfo.link = Value;
                }
                else if (key.Equals ("email"))
                {
                    if (FBUserManager.myInfo.email.Length == 0)
                        FBUserManager.myInfo.email = Value;
                }
                else if (key.Equals ("gender"))
                {
                    if (FBUserManager.myInfo.gender.Length == 0)
                        FBUserManager.myInfo.gender = Value;
                }                                                
            }
            
        }
        else if(callbackEventID == 2)
        {
            // In friend mode, id, name and url may arrive in any order; a row is built once both
            // id and name are set.
            if(key.Equals("id"))
            {
                friend_id           = Value;

            }
            else if(key.Equals("name"))
            {
                friend_name         = Value;

            }
            else if(key.Equals ("url"))
            {
                friend_picture_url  = Value;
            }


            // Example: the pairs id=A, then name=Bob, raise friend_count to 1, add a row showing
            // Bob and "id : A", and select A. The next id/name pair starts from empty and becomes
            // friend 2.
            if (friend_id.Length > 0 && friend_name.Length > 0)
            {
                friend_count++;
                FBUserManager.Instance.AddFriend(friend_count, friend_id,friend_name,friend_picture_url);


                GameObject  obj         = NGUITools.AddChild( upFriends.gameObject , pfFriendItem);    
                UIButton    uibList     = obj.gameObject.GetComponent<UIButton>();
                UIButtonMessage uibMsg  = obj.gameObject.GetComponent<UIButtonMessage>();
                // Clicks on the row are sent to this object. functionName is left as the prefab
                // has it, unlike phone-book rows, which set it.
                uibMsg.target           = gameObject;

                

                UILabel uilName         = uibList.transform.FindChild("NAME").GetComponent<UILabel>();  
                UILabel uilPhoneNumber  = uibList.transform.FindChild("TEL").GetComponent<UILabel>(); 
                UITexture uiPhoto        = uibList.gameObject.GetComponentInChildren<UITexture>();
                
                uilName.text            = friend_name;
                uilPhoneNumber.text     = "id : " + friend_id;
                FBPictureManager.Instance.reqPicture(0, true, friend_name, "https://graph.facebook.com/"+friend_id+"/picture", uiPhoto,50,50);

                // Re-laid out after every added row, so the grid stays arranged while pairs stream
                // in.
                upFriends.Reposition();

                if (friend_count == 1)
                    selectFriendID = friend_id;

                // Only id and name are cleared, because they are the two values that gate the next
                // row.
                friend_id           = string.Empty;
                friend_name         = string.Empty;



            }
        }
    }

    /// <summary>
    /// Removes every row under the friend grid and the friends stored in FBUserManager.
    /// </summary>
    void ResetFriends()
    {

        UIButton[] uiList   = upFriends.gameObject.GetComponentsInChildren<UIButton>();
        int uIdx            = uiList.Length;
        for(int i = 0;i < uIdx;i++ )
        {
            // DestroyImmediate rather than Destroy, so the rows are already gone when Reposition
            // lays out the grid; Destroy would leave them in place until the end of the frame.
            DestroyImmediate(uiList[(uIdx-1)-i].gameObject);
        }
        upFriends.Reposition();

        FBUserManager.Instance.ResetFriends();
    }



    private void postMessageHandler(string error, object result ) 
    {
        if(error != null) 
        {
            SetDebugMessage("postMessageHandler : error# " + error);
        } 
        else 
        {
            // Routing is set to 0 so that logging the post result touches neither the profile nor
            // the friend list.
            callbackEventID = 0;
            SetDebugMessage("postMessageHandler : OK");
            ResultLoggerToUILabel.logObject(result);
        }
    }

    ////////////////////////////////////////////////////////////////
    /// Facebook Function
    void FB_me()
    {
        // Without a session this falls back to login; the profile is then fetched from the
        // loginSucceededEvent handler instead.
        if(!FB_isValid())
        {
            FB_login();
            return;
        }


        SetMessage("request me info...");

        // The graph path "me" asks for the signed-in user; completionHandler then continues with
        // friends.
        Facebook.instance.graphRequest("me", completionHandler);
    }

    void FB_friends()
    {
        SetMessage("request friends info...");

        Facebook.instance.getFriends(friendsCompletionHandler);
    }


    void FB_initialize()
    {
        FacebookAndroid.init(facebook_APP_ID);
    }
        
    void FB_login()
    {
        SetMessage("connect for login ...");
        // FB_isValid rewrites ulMessage, so the text set just above is replaced by the session
        // status.
        if(FB_isValid() == true)
        {
            SetMessage("Already login ...");
            return;
        }
        FacebookAndroid.loginWithRequestedPermissions(new string[] { "publish_stream", "user_photos", "email","user_birthday","read_stream","offline_access","manage_pages" } );
    }
    
    
    void FB_logout()
    {
        FacebookAndroid.logout();
    }
    
    void FB_GetSessionToken()
    {
        string token    = FacebookAndroid.getAccessToken();
        ulMessage.text  = "session token: " + token;
    }

    /// <summary>
    /// Side effect: every session check overwrites ulMessage with the result, so a caller that set
    /// a message before checking loses it.
    /// </summary>
    bool FB_isValid()
    {
        bool bRes       = FacebookAndroid.isSessionValid();
        ulMessage.text  = "Is session valid?: " + bRes;

        return bRes;
    }

    /// <summary>
    /// Posts to the user's own feed. With no session it only shows a prompt and does not start
    /// login; a null or empty message returns silently.
    /// </summary>
    void FB_post_message(string msg)
    {
        if(!FB_isValid())
        {
            SetDebugMessage("Please login...");
            return;
        }

        if (msg == null)
            return;

        if (msg.Length <= 0)
            return;

        SetDebugMessage("send message...");

        Facebook.instance.postMessage( msg,postMessageHandler);

    }

    /// <summary>
    /// Applies the same checks as FB_post_message and also requires a selected friend; the message
    /// goes to selectFriendID.
    /// </summary>
    void FB_invite_message(string msg)
    {
        if(!FB_isValid())
        {
            SetDebugMessage("Please login...");
            return;
        }

        if (msg == null)
            return;

        if (msg.Length <= 0)
            return;

        if(selectFriendID.Length <= 0)
        {
            SetDebugMessage("Please choice friend...");
            return;
        }

        SetDebugMessage("send message...");

        Facebook.instance.postMessageToID(selectFriendID, msg, postMessageHandler);

    }

    /// <summary>
    /// UI button handler. Empty input gets a prompt, so FB_post_message's own empty check is never
    /// reached from here.
    /// </summary>
    void OnPostMsg()
    {
        if (uiPostMsg.text.Length > 0)
            FB_post_message(uiPostMsg.text);
        else
            SetDebugMessage("input message..");
            
    }


    void OnInviteMsg()
    {
        if (uiInviteMsg.text.Length > 0)
            FB_invite_message(uiInviteMsg.text);
        else
            SetDebugMessage("input message..");

    }

    /// <summary>
    /// Selection goes by the row's displayed name: the first UILabel under the button is looked up
    /// through FBUserManager.Find. An unknown name leaves the previous selection in place.
    /// </summary>
    void OnSelectFriend(GameObject obj)
    {
        
        UIButton uiButton       = obj.gameObject.GetComponent<UIButton>();
        UILabel uiName          = uiButton.gameObject.GetComponentInChildren<UILabel>();
        FBUserInfo info         = FBUserManager.Instance.Find(uiName.text);
        if (info != null)
            selectFriendID      = info.id;
        



    }
    ////////////////////////////////////////////////////////////////
    /// Phone book

    void OnGetPhoneDB()
    {
        // Old rows are cleared before the Android activity is asked for contacts, so repeating the
        // request does not duplicate rows.
        ResetPhoneBook();
        JavaCallTest.Instance.activity.Call("GetContactDatas", "SetPhoneBookDB");
    }

    public void ResetPhoneBook()
    {
        // Uses the same DestroyImmediate sweep as ResetFriends, but leaves FBUserManager
        // untouched.
        UIButton[] uiList   = upPhoneBooks.gameObject.GetComponentsInChildren<UIButton>();
        int uIdx            = uiList.Length;
        for(int i = 0;i < uIdx;i++ )
        {
            DestroyImmediate(uiList[(uIdx-1)-i].gameObject);
        }
        upPhoneBooks.Reposition();
    }

    /// <summary>
    /// Builds one contact row from a tagged string, using only the first N item as the name and the
    /// first P item as the number. A string missing either tag gets a debug message and no row.
    /// Example: "#N:Kim#P:0101" gives a row named Kim with number 0101.
    /// </summary>
    public void AddPhoneBook(string szData)
    {

        string[] itemsName          = LogicHelper.GetItemsFromStringData('N', szData);
        string[] itemsPhoneNumber   = LogicHelper.GetItemsFromStringData('P', szData);


        if (itemsName == null || itemsName.Length == 0)
        {
            SetDebugMessage("AddPhoneBook data ERROR# name == null, szData=" + szData);
            return;
        }

        if (itemsPhoneNumber == null || itemsPhoneNumber.Length == 0)
        {
            SetDebugMessage ("AddPhoneBook data ERROR# number == null, szData=" + szData);
            return;    
        }


        GameObject  obj         = NGUITools.AddChild( upPhoneBooks.gameObject , pfFriendItem);    
        UIButton    uibList     = obj.gameObject.GetComponent<UIButton>();
        UIButtonMessage uibMsg  = obj.gameObject.GetComponent<UIButtonMessage>();
        uibMsg.target           = gameObject;
        // Phone-book rows report clicks to OnPhoneBookClick, whose body is empty.
        uibMsg.functionName     = "OnPhoneBookClick";

        UILabel uilName         = uibList.transform.FindChild("NAME").GetComponent<UILabel>();  
        UILabel uilPhoneNumber  = uibList.transform.FindChild("TEL").GetComponent<UILabel>(); 


        uilName.text         = itemsName[0];
        if ( itemsPhoneNumber != null && itemsPhoneNumber.Length > 0 )
        {
            uilPhoneNumber.text          = itemsPhoneNumber[0];
        }   

        upPhoneBooks.Reposition();



    }

    //이름으로 리스트 아이템중 텍스쳐를 얻어냄 
    private UITexture FindFacebookList(string name)
    {
        // Returns the UITexture of the first friend row whose NAME label exactly equals name, or
        // null when no row matches.
        UIButton[] uiList   = upFriends.gameObject.GetComponentsInChildren<UIButton>();
        
        UILabel uiTX;


        for (int i = 0, idx = uiList.Length; i < idx; i++)
        {
            uiTX            = uiList[i].transform.FindChild("NAME").GetComponent<UILabel>();  
            if(uiTX != null)
            {
                if (name.Equals (uiTX.text))
                {               
                    return uiList[i].gameObject.GetComponentInChildren<UITexture>();
                }
            }
        }
        return null;
    }

    private UITexture FindPhonebookList(string name)
    {
        // Same search as FindFacebookList, but over the phone-book grid.
        UIButton[] uiList   = upPhoneBooks.gameObject.GetComponentsInChildren<UIButton>();

        UILabel uiTX;
        
        
        for (int i = 0, idx = uiList.Length; i < idx; i++)
        {
            uiTX            = uiList[i].transform.FindChild("NAME").GetComponent<UILabel>();  
            if(uiTX != null)
            {

                if (name.Equals (uiTX.text))
                {                           
                    return uiList[i].gameObject.GetComponentInChildren<UITexture>();
                }
            }
        }
        return null;   
    }

    void OnPhoneBookClick(GameObject obj)
    {
    }

        
    /// <summary>
    /// Copies a downloaded picture into the phone-book row with the same name. Only the phone-book
    /// grid is searched, so a name with no contact row changes nothing.
    /// </summary>
    public void DoneDownloadFBPicture(string name, UITexture utTex)
    {
        if (name == null || utTex == null)
            return;


        UITexture uiTex         = FindPhonebookList(name);
        if (uiTex != null)
        {
            // Each matching row gets a fresh material with this shader, which is then given the
            // downloaded texture.
            uiTex.material               = new Material(Shader.Find("Unlit/Transparent Colored"));
            uiTex.material.mainTexture   = utTex.material.mainTexture;
            // The uvRect starts at 0.01 and spans 0.98, trimming 1% of the image from each edge.
            uiTex.uvRect                 = new Rect(0.01f,0.01f,0.98f,0.98f);
            // A scale of 50 by 50 sets the picture's on-screen size within the row.
            uiTex.transform.localScale   = new Vector3(50,50,1);       
        }
    }
    ////////////////////////////////////////////////////////////////
    /// UI callback
    void OnCLOSE()
    {
    }


}
