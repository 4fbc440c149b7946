/*
 * Holds the shared SDK state (configuration, the session connection, the account and auth data,
 * the local player and the infodesk data) and runs the login lifecycle over one session
 * connection. Start loads stored credentials. If there are none, it only fetches infodesk data
 * over HTTP. Otherwise it opens the session and runs the infodesk update, Login and
 * UpdateLocalPlayer in that order, each step starting only after the previous one succeeds. Every
 * request goes through SendRequest, which calls Resume first when the connection is closed.
 * Validation failures are reported through AssertCallback on the main-thread queue. A successful
 * login or game server connection starts the heartbeat and ping timers on the Unity controller,
 * and CloseSession stops them.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Valrinor.Common;
using Valrinor.SDK;

namespace Valrinor.Internal
{
    /// <summary>
    /// Single entry point reached through the instance property. Every login path ends by reporting
    /// results through callbacks rather than return values.
    /// </summary>
    public sealed class NZCore
    {
        /// <summary>
        /// Fallback for sessionTimeoutFromInfodesk when the infodesk data has no sdk sessionTimeout
        /// entry or reading it throws.
        /// </summary>
        private static readonly float defaultSessionTimeoutSecond  = 10;    // seconds
        /// <summary>
        /// Fallback for heartbeatIntervalFromInfodesk when the infodesk data has no sdk
        /// heartbeatInterval entry or reading it throws.
        /// </summary>
        private static readonly float defaultHeartbeatIntervalSecond  = 120;    // seconds

        /// <summary>
        /// Construction is internal to the assembly. The async manager and session connection are
        /// created before any request can be sent, then the system and Unity helper objects are
        /// made to exist.
        /// </summary>
        internal NZCore()
        {
            _asyncManager = new NZAsyncManager();
            _sessionConnection = new NZSessionConnection();
            NZSystemInternal.CreateInstance();  // create instance because it uses coroutine.
            NZUnity.instance.CreateValrinorGameObject();   // create valrinor game object for cooroutine, etc
        }

        private static NZCore _instance;
        /// <summary>
        /// Created on the first read of this property, so the constructor's Unity setup also runs
        /// at that moment.
        /// </summary>
        public static NZCore instance
        {
            get
            {
                if( _instance == null )
                {
                    _instance = new NZCore();
                }
                return _instance;
            }
        }

        private NZConfiguration _configuration = null;
        /// <summary>
        /// Created empty on the first read when nothing has been assigned. Assigning null makes the
        /// next read create a fresh default configuration again.
        /// </summary>
        public NZConfiguration configuration
        {
            get
            {
                if( _configuration == null )
                {
                    _configuration = new NZConfiguration();
                }
                return _configuration;
            }
            set
            {
                _configuration = value;
            }
        }

        /// <summary>
        /// Runs work through RunAsync and queues callbacks back to the main thread. It is set once
        /// in the constructor and shared by every request path.
        /// </summary>
        private NZAsyncManager _asyncManager;
        public NZAsyncManager asyncManager
        {
            get { return _asyncManager; }
        }

        /// <summary>
        /// One connection shared by login, the game server connection, heartbeat, ping and all
        /// other requests. It is opened by ConnectAndUpdateInfodeskAndLogin and ConnectGameServer.
        /// </summary>
        private NZSessionConnection _sessionConnection;
        public NZSessionConnection sessionConnection
        {
            get { return _sessionConnection; }
        }

        /// <summary>
        /// Closes the connection and stops both timers. It also forgets the game server id and
        /// token, so SendPing no longer reconnects with them. The account and auth data stay in
        /// place, so Resume can still run afterwards.
        /// </summary>
        public void CloseSession()
        {
            _sessionConnection.Close();

            StopHeartbeat();
            StopPing();

            _gameServerPlayerId = null;
            _gameServerAccessToken = null;
        }

        /// <summary>
        /// A null request is rejected with code 4000 through the two-argument AssertCallback, so
        /// the callback still fires on the main thread, with null content. Otherwise the open check
        /// and the send are handed to the async manager.
        /// </summary>
        public void SendRequest( NZSessionRequest request, Action<NZResult, Dictionary<string, object>> callback )
        {
            NZDebug.Enter("NZCore::SendRequest");
            if( AssertCallback( request != null, new NZResult(4000, "request is null"), null, callback ) )
            {
                return;
            }

            _asyncManager.RunAsync( () => {
                if( _sessionConnection.IsOpen() )
                {
                    _sessionConnection.Send( request, callback );
                }
                else
                {
                    // When the connection is closed, Resume starts on the main thread to reopen
                    // the session and log in again. The request is sent only after that succeeds;
                    // otherwise the callback gets Resume's result with null content. With no
                    // account or auth data, Resume fails at once with code 3002.
                    RunOnMainThread( () => {
                        this.Resume( (result) => {
                            if( result.isSuccess )
                            {
                                _sessionConnection.Send( request, callback );
                            }
                            else if( callback != null )
                            {
                                callback (result, null);
                            }
                        });
                    });
                }
            });
            // Logged as soon as the work is queued, before the send has actually happened.
            NZDebug.Leave("NZCore::SendRequest");
        }

        /// <summary>
        /// Queues the action for the main thread. SendRequest and SendPing use it to start the
        /// reconnect flows from inside async-manager work.
        /// </summary>
        public void RunOnMainThread( Action action )
        {
            _asyncManager.QueueOnMainThread( action );
        }

        /// <summary>
        /// Returns true when expression is false, after logging param and queuing callback(param)
        /// on the main thread; callers return at once on true. The callback therefore never runs
        /// synchronously from here. With a null callback, the queued action does nothing, but true
        /// is still returned.
        /// </summary>
        public bool AssertCallback<T>( bool expression, T param, Action<T> callback )
        {
            if( expression == false )
            {
                NZDebug.Error("NZCore::AssertCallback called : " + param.ToString());
                _asyncManager.QueueOnMainThread( () => {
                    if( callback != null )
                    {
                        callback( param );
                    }
                }); 
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same contract for two-argument callbacks. Only param1 is logged and both values are
        /// passed through; for example, SendRequest passes a result and null content.
        /// </summary>
        public bool AssertCallback<T1, T2>( bool expression, T1 param1, T2 param2, Action<T1,T2> callback )
        {
            if( expression == false )
            {
                NZDebug.Error("NZCore::AssertCallback called : " + param1.ToString());
                _asyncManager.QueueOnMainThread( () => {
                    if( callback != null )
                    {
                        callback( param1, param2 );
                    }
                }); 
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reset to 1 by each StartHeartbeat and sent with every heartbeat request.
        /// </summary>
        private long _heartbeatSequence;
        /// <summary>
        /// Interval in seconds, read from the infodesk data when the heartbeat starts.
        /// SendHeartbeat sends it multiplied by 1000, so 120 becomes 120000.
        /// </summary>
        private float _heartbeatInterval;
        /// <summary>
        /// Seconds between pings; StartPing sets it to 5.
        /// </summary>
        private float _pingInterval;

        /// <summary>
        /// Infodesk data from the last update over HTTP or over the session. While it is null, the
        /// timeout and heartbeat getters fall back to their defaults.
        /// </summary>
        private NZInfodesk _infodesk = null;

        /// <summary>
        /// True only when the auth data exists and reports itself valid and an account exists; the
        /// local player is not required. SendHeartbeat and SendPing stop their timers once this
        /// turns false.
        /// </summary>
        public bool isAuthorized
        {
            get { return _authData != null && _authData.IsValid() && _account != null; }
        }

        /// <summary>
        /// Always clears the in-memory account, auth data and local player. Stored copies are
        /// deleted only when asked: Login and RefreshZAT ask for result codes 401 or 406, and
        /// Logout always asks.
        /// </summary>
        private void RemoveAuthData(bool persistent)
        {
            _account = null;
            _authData = null;
            _localPlayer = null;

            if( persistent )
            {
                NZAccount.RemovePersistentStorage();
                NZAuthData.RemovePersistentStorage();
            }
        }

        /// <summary>
        /// The callback's bool is isAuthorized after the flow finishes. Its NZResult is the
        /// infodesk result, or 1001 when device login fails, so a failed login shows only through
        /// the bool.
        /// </summary>
        public void Start( Action<NZResult, bool> callback )
        {
            // Stops the timers and clears any game server credentials from an earlier session
            // before anything is loaded.
            CloseSession();

            NZDebug.Verbose("NZCore::Start()");

            NZAccount account = NZAccount.LoadFromPersistentStorage();
            NZAuthData authData = NZAuthData.LoadFromPersistentStorage();

            // With no stored credentials nothing logs in. Only the infodesk data is fetched over
            // HTTP, without opening the session, and false is reported.
            if( authData == null || account == null )
            {
                NZDebug.Debug("authData or account is null");
                this.UpdateInfodeskViaHTTP( (infodeskResult) => {
                    if( callback != null )
                    {
                        callback( infodeskResult, false );
                    }
                }); 
            }
            else if( account.idpCode.Equals( NZAccount.NZIdpCode.Device )  )
            {
                // Device accounts get a fresh user id and token from device login. The loaded
                // account is replaced by a new device account, while the loaded auth data is
                // reused.
                NZDeviceAuth.Login( delegate(bool isLogin, string userId, string accessToken ) {
                    if( isLogin )
                    {
                        account = NZAccount.CreateDeviceAccount( userId, accessToken );

                        ConnectAndUpdateInfodeskAndLogin( account, authData, delegate( NZResult infodeskResult, NZResult loginResult ) {
                            if( callback != null )
                            {
                                callback( infodeskResult, instance.isAuthorized );
                            }
                        });
                    }
                    else
                    {
                        // A device login failure is reported as 1001 without touching the session.
                        NZResult result = new NZResult( 1001 );
                        if( callback != null )
                        {
                            callback( result, false );
                        }
                    }
                });
            }
            else
            {
                // Other identity providers log in with the stored account and auth data exactly as
                // loaded.
                ConnectAndUpdateInfodeskAndLogin( account, authData, delegate( NZResult infodeskResult, NZResult loginResult ) {
                    if( callback != null )
                    {
                        callback( infodeskResult, instance.isAuthorized );
                    }
                });
            }
        }

        // valid after authentication
        private NZLocalPlayer _localPlayer;
        public NZLocalPlayer localPlayer { get { return _localPlayer; } }

        /// <summary>
        /// Set by Login only after the server returns a player, by ConnectGameServer, and by Resume
        /// for device accounts. Cleared by RemoveAuthData.
        /// </summary>
        private NZAccount _account;
        public NZAccount account { get { return _account; } }

        /// <summary>
        /// Holds the player id, access token and expiry time. It is replaced on login and on a game
        /// server connection, and updated in place by RefreshZAT and SendHeartbeat.
        /// </summary>
        private NZAuthData _authData;
        public NZAuthData authData { get { return _authData; } }

        /// <summary>
        /// Opens the session at sessionUrl, then chains the infodesk update, Login and
        /// UpdateLocalPlayer, each starting only after the previous one succeeded. The second
        /// result is the failed login result, or the local player result once login succeeded. It
        /// is null when the infodesk step failed, in which case Resume substitutes the infodesk
        /// result.
        /// </summary>
        internal void ConnectAndUpdateInfodeskAndLogin( NZAccount account, NZAuthData authData, Action<NZResult, NZResult> callback )
        {
            NZDebug.Verbose("NZCore::ConnectAndUpdateInfodeskAndLogin(" + account + ", " + authData + ")" );
            // The entry is cast to string, so a non-string value throws here.
            string sessionUrl_ = (string)instance.configuration["sessionUrl"];
            _sessionConnection.Open( sessionUrl_ );

            UpdateInfodesk( (infodeskResult) => {
                if( infodeskResult.isSuccess )
                {
                    Login( account, authData, delegate( NZResult loginResult ) {
                        if( loginResult.isSuccess )
                        {
                            UpdateLocalPlayer( delegate( NZResult localPlayerResult ) {
                                if( callback != null )
                                {
                                    callback( infodeskResult, localPlayerResult );
                                }
                            });
                        }
                        else
                        {
                            if( callback != null )
                            {
                                callback( infodeskResult, loginResult );
                            }
                        }
                    });
                }
                else
                {
                    if( callback != null )
                    {
                        callback( infodeskResult, null );
                    }
                }
            }); 
        }

        /// <summary>
        /// Kept only after a successful game server login and cleared by CloseSession. SendPing
        /// reconnects with them while both are non-null.
        /// </summary>
        private string _gameServerPlayerId;
        private string _gameServerAccessToken;

        /// <summary>
        /// Opens the session and sends a game login with the given id and token. On success it
        /// keeps them for ping reconnects, starts heartbeat and ping, and builds an in-memory
        /// device account and auth data from the same pair; nothing is saved to storage. On failure
        /// it closes the session. An exception becomes 4001 with the exception text, and the
        /// callback always gets the final result.
        /// </summary>
        public void ConnectGameServer( string playerId, string valrinorAccessToken, Action<NZResult> callback ) 
        {
            NZDebug.Verbose("NZCore::ConnectGameServer(" + account + ", " + authData + ")" );
            string sessionUrl_ = (string)instance.configuration["sessionUrl"];
            _sessionConnection.Open( sessionUrl_ );

            NZSessionRequest loginRequest = NZSessionRequest.GameLoginRequest( playerId, valrinorAccessToken );
            SendRequest( loginRequest, delegate( NZResult result, Dictionary<string, object> content ) {
                try
                {
                    if( result.isSuccess )
                    {
                        _gameServerPlayerId = playerId;
                        _gameServerAccessToken = valrinorAccessToken;

                        StartHeartbeat();
                        StartPing();

                        // Expiry is set to one hour from UTC now in NZDateTime milliseconds, so a
                        // login at t gives t + 3600000. SendHeartbeat pushes it to three hours out
                        // once fewer than 20 minutes remain.
                        _authData = new NZAuthData(playerId, valrinorAccessToken, (NZDateTime.GetMilliSeconds(DateTime.UtcNow.AddHours(1))));
                        _account = NZAccount.CreateDeviceAccount(playerId, valrinorAccessToken);

                        NZDebug.Debug("NZCore::Login result : " + result.ToString() );
                    }
                    else
                    {
                        // A failed game login closes the session. That also clears any earlier
                        // game server id and token, so ping will not retry with them.
                        CloseSession();
                        NZDebug.Error("NZCore::Login result : " + result.ToString() );
                    }
                }
                catch( System.Exception e )
                {
                    NZDebug.Exception( e );
                    result = new NZResult(4001, e.ToString());
                }

                // Runs on success, failure and exception alike, passing the possibly replaced
                // result.
                if( callback != null )
                {
                    callback( result );
                }
            }); 

        }

        /// <summary>
        /// Rejects an account that is null or invalid with code 4000. The auth data is put into the
        /// login request as it is, without a validity check.
        /// </summary>
        private void Login( NZAccount account, NZAuthData authData, Action<NZResult> callback )
        {
            NZDebug.Verbose("NZCore::Login(" + account + ", " + authData + ")" );

            if( AssertCallback( account != null && account.IsValid(), new NZResult(4000, "account is null"), callback ) )
            {
                return;
            }

            NZSessionRequest loginRequest = NZSessionRequest.LoginRequest( account, authData );
            SendRequest( loginRequest, delegate( NZResult result, Dictionary<string, object> content ) {
                try
                {
                    if( result.isSuccess )
                    {
                        // The player entry must be a dictionary. A missing key or a value of
                        // another type throws here and ends as 4001.
                        NZPlayer player = new NZPlayer((Dictionary<string, object>)content["player"]);

                        // A player without an id reports 2003. The early return skips the shared
                        // callback at the end, so the callback still runs only once.
                        if( player == null || String.IsNullOrEmpty( player.playerId ) )
                        {
                            if( callback != null )
                            {
                                callback( new NZResult( 2003 ) );
                            }
                            return;
                        }
                        else
                        {
                            // For providers other than GSP, a non-empty idpId from the server
                            // overwrites the account's userId before the account is kept and
                            // stored.
                            string idpId = (string)((Dictionary<string, object>)content["player"])["idpId"];
                            if( !account.idpCode.Equals(NZAccount.NZIdpCode.GSP) && !String.IsNullOrEmpty(idpId)  )
                            {
                                account.userId = idpId;
                            }

                            _account = account;

                            // zatExpiryTime must arrive boxed as a long. Any other numeric type
                            // fails the unboxing cast and ends as 4001.
                            string zat = (string)content["zat"];
                            long zatExpiryTime = (long)content["zatExpiryTime"];

                            _authData = new NZAuthData(player.playerId, zat, zatExpiryTime);

                            // Both are written to storage, so a later Start can load them again.
                            _account.SaveToPersistentStorage();
                            _authData.SaveToPersistentStorage();

                            StartHeartbeat();
                            StartPing();

                            NZDebug.Debug("NZCore::Login result : " + result.ToString() );
                        }
                    }
                    else
                    {
                        // Only codes 401 and 406 also delete the stored credentials. Any other
                        // failure clears memory only, so a later Start reloads the stored
                        // credentials and tries them again.
                        RemoveAuthData( result.code == 401 || result.code == 406 );

                        CloseSession();
                        NZDebug.Error("NZCore::Login result : " + result.ToString() );
                    }
                }
                catch( System.Exception e )
                {
                    NZDebug.Exception( e );
                    result = new NZResult(4001, e.ToString());
                }

                if( callback != null )
                {
                    callback( result );
                }
            }); 
        }

        /// <summary>
        /// Needs a valid account and valid auth data, otherwise it reports 3002. Only a successful
        /// logout removes the credentials from memory and storage and closes the session; a failed
        /// logout leaves everything in place.
        /// </summary>
        internal void Logout( Action<NZResult> callback )
        {
            NZDebug.Verbose("NZCore::Logout()" );

            if( AssertCallback( _account != null && _account.IsValid(), new NZResult(3002), callback ) )
            {
                return;
            }

            if( AssertCallback( _authData != null && _authData.IsValid(), new NZResult(3002), callback ) )
            {
                return;
            }

            NZSessionRequest logoutRequest = NZSessionRequest.ZATLogoutRequest( _authData );
            SendRequest( logoutRequest, delegate( NZResult result, Dictionary<string, object> content ) {
                try
                {
                    if( result.isSuccess )
                    {
                        RemoveAuthData( true );

                        CloseSession();

                        NZDebug.Debug("NZCore::Logout result : " + result.ToString() );
                    }
                    else
                    {
                        NZDebug.Error("NZCore::Logout result : " + result.ToString() );
                    }
                }
                catch( System.Exception e )
                {
                    NZDebug.Exception( e );
                    result = new NZResult(4001, e.ToString());
                }

                if( callback != null )
                {
                    callback( result );
                }
            });
        }

        /// <summary>
        /// Checks only that the account and auth data exist, not that they are valid, then reruns
        /// the connect, infodesk and login chain. SendRequest calls it whenever the connection is
        /// found closed. It reports one result: the login or local player result, or the infodesk
        /// result when the chain stopped there.
        /// </summary>
        public void Resume( Action<NZResult> callback )
        {

            NZDebug.Verbose("NZCore::Resume()" );
            if( AssertCallback( _account != null, new NZResult(3002, "account is null"), callback ) )
            {
                return;
            }

            if( AssertCallback( _authData != null, new NZResult(3002, "authData is null"), callback ) )
            {
                return;
            }

            // Device accounts first get new credentials from device login, and _account is
            // replaced with them. The existing auth data is still sent with the login.
            if( account.idpCode.Equals( NZAccount.NZIdpCode.Device )  )
            {
                NZDeviceAuth.Login( delegate(bool isLogin, string userId, string accessToken ) {
                    if( isLogin )
                    {
                        _account = NZAccount.CreateDeviceAccount( userId, accessToken );

                        ConnectAndUpdateInfodeskAndLogin( _account, _authData, delegate( NZResult infodeskResult, NZResult result ) {
                            // A null second result means the infodesk step failed, so the infodesk
                            // result is reported instead.
                            if( result == null )
                                result = infodeskResult;
                            if( result.isSuccess )
                                NZDebug.Debug("NZCore::Resume result : " + result.ToString() );
                            else
                                NZDebug.Error("NZCore::Resume result : " + result.ToString() );

                            if( callback != null )
                        {
                                callback( result );
                            }
                        });
                    }
                    else
                    {
                        // A device login failure reports 1001 without opening the session.
                        NZResult result = new NZResult( 1001 );
                        if( result.isSuccess )
                            NZDebug.Debug("NZCore::Resume result : " + result.ToString() );
                        else
                            NZDebug.Error("NZCore::Resume result : " + result.ToString() );

                        if( callback != null )
                        {
                            callback( result );
                        }

                    }
                });
            }
            else
            {
                ConnectAndUpdateInfodeskAndLogin( _account, _authData, delegate( NZResult infodeskResult, NZResult result ) {
                    if( result == null )
                        result = infodeskResult;
                    if( result.isSuccess )
                        NZDebug.Debug("NZCore::Resume result : " + result.ToString() );
                    else
                        NZDebug.Error("NZCore::Resume result : " + result.ToString() );

                    if( callback != null )
                    {
                        callback( result );
                    }
                });
            }
        }

        /// <summary>
        /// Requires a valid account and valid auth data, otherwise it reports 3002. It replaces
        /// _localPlayer from the returned player entry. A failed request keeps the previous local
        /// player, and a missing or mistyped entry becomes 4001.
        /// </summary>
        private void UpdateLocalPlayer( Action<NZResult> callback )
        {
            if( AssertCallback( _account != null && _account.IsValid(), new NZResult(3002), callback ) )
            {
                return;
            }

            if( AssertCallback( _authData != null && _authData.IsValid(), new NZResult(3002), callback ) )
            {
                return;
            }

            NZSessionRequest loginRequest = NZSessionRequest.LocalPlayerRequest( _authData );
            SendRequest( loginRequest, delegate( NZResult result, Dictionary<string, object> content ) {
                try
                {
                    if( result.isSuccess )
                    {
                        _localPlayer = new NZLocalPlayer((Dictionary<string, object>)content["player"]);

                        NZDebug.Debug("NZCore::UpdateLocalPlayer result : " + result.ToString() );
                    }
                    else
                    {
                        NZDebug.Error("NZCore::UpdateLocalPlayer result : " + result.ToString() );
                    }
                }
                catch( System.Exception e )
                {
                    NZDebug.Exception( e );
                    result = new NZResult(4001, e.ToString());
                }

                if( callback != null )
                {
                    callback( result );
                }
            });
        }

        /// <summary>
        /// Reads sdk.sessionTimeout in milliseconds and converts it to seconds, so 30000 gives 30.
        /// Missing data gives the 10 second default. A value that is not a long, or an sdk entry
        /// that is not a dictionary, throws inside the try and also yields the default.
        /// </summary>
        internal float sessionTimeoutFromInfodesk
        {
            get
            {
                try
                {
                    if( _infodesk != null && _infodesk.ContainsKey( "sdk" ) )
                    {
                        Dictionary<string, object> sdk = (Dictionary<string, object>)_infodesk["sdk"];
                        if( sdk.ContainsKey( "sessionTimeout" ) )
                        {
                            return (long)sdk["sessionTimeout"]/1000f;
                        }
                    }
                    return defaultSessionTimeoutSecond;
                }
                catch( Exception e )
                {
                    NZDebug.Exception( e );
                    return defaultSessionTimeoutSecond;
                }
            }
        }

        /// <summary>
        /// Same lookup for sdk.heartbeatInterval, so 60000 gives 60 seconds, with 120 as the
        /// fallback. A stored zero or negative value passes through and makes StartHeartbeat
        /// schedule nothing.
        /// </summary>
        private float heartbeatIntervalFromInfodesk
        {
            get
            {
                try
                {
                    if( _infodesk != null && _infodesk.ContainsKey( "sdk" ) )
                    {
                        Dictionary<string, object> sdk = (Dictionary<string, object>)_infodesk["sdk"];
                        if( sdk.ContainsKey( "heartbeatInterval" ) )
                        {
                            return (long)sdk["heartbeatInterval"]/1000f;
                        }
                    }
                    return defaultHeartbeatIntervalSecond;
                }
                catch( Exception e )
                {
                    NZDebug.Exception( e );
                    return defaultHeartbeatIntervalSecond;
                }
            }
        }

        /// <summary>
        /// Stops any running heartbeat before scheduling again, so each login starts from sequence
        /// 1 and the current infodesk interval.
        /// </summary>
        private void StartHeartbeat()
        {

            StopHeartbeat();

            _heartbeatSequence = 1;
            _heartbeatInterval = this.heartbeatIntervalFromInfodesk;

            if( _heartbeatInterval > 0 )
            {
                NZDebug.Debug("NZCore::StartHeartbeat heartbeatInterval(" + _heartbeatInterval + ")");
                // Without a Unity controller, nothing is scheduled and no error is raised.
                if( NZUnity.instance.controller != null )
                {
                    NZUnity.instance.controller.StartHeartbeat( _heartbeatInterval );
                }
            }
        }

        private void StopHeartbeat()
        {
            NZDebug.Debug("NZCore::StopHeartbeat");
            if( NZUnity.instance.controller != null )
            {
                NZUnity.instance.controller.StopHeartbeat();
            }
        }

        /// <summary>
        /// Runs per timer tick and stops the timer instead of sending once authorization is gone.
        /// The request has a null callback, so its result is dropped. Because it goes through
        /// SendRequest, a closed connection triggers Resume.
        /// </summary>
        internal void SendHeartbeat()
        {
            if( this.isAuthorized == false )
            {
                StopHeartbeat();
                return;
            }

            NZSessionRequest heartbeatRequest = NZSessionRequest.HeartbeatRequest( _authData, _heartbeatSequence, (long)(_heartbeatInterval*1000) );
            SendRequest( heartbeatRequest, null );

            // If the expiry is less than 20 minutes (1200000 ms) away, it is moved to three hours
            // from now without a server call. For example, an expiry 10 minutes out becomes 3
            // hours out. Only the in-memory value changes; storage is not updated.
            long minTimeFromNow = NZDateTime.GetMilliSeconds(DateTime.UtcNow) +  20*60*1000;
            if( minTimeFromNow > _authData.expiryTime )
            {
                _authData.expiryTime = NZDateTime.GetMilliSeconds(DateTime.UtcNow.AddHours(3));
            }
        }

        /// <summary>
        /// Uses a fixed 5 second interval instead of reading it from the infodesk data.
        /// </summary>
        private void StartPing()
        {

            StopPing();

            _pingInterval = 5;

            if( _pingInterval > 0 )
            {
                NZDebug.Debug("NZCore::StartPing pingInterval(" + _pingInterval + ")");
                if( NZUnity.instance.controller != null )
                {
                    NZUnity.instance.controller.StartPing( _pingInterval );
                }
            }
        }

        /// <summary>
        /// Like StopHeartbeat, it does nothing when no Unity controller exists.
        /// </summary>
        private void StopPing()
        {
            NZDebug.Debug("NZCore::StopPing");
            if( NZUnity.instance.controller != null )
            {
                NZUnity.instance.controller.StopPing();
            }
        }

        /// <summary>
        /// The ping only checks whether the socket is open. If it is closed and ConnectGameServer
        /// stored a game server id and token, it reconnects with them on the main thread, and the
        /// result is ignored.
        /// </summary>
        internal void SendPing()
        {
            // Stops the ping timer once authorization is gone, for example after Logout or a
            // failed login cleared the auth data.
            if( this.isAuthorized == false ) 
            {
                StopPing();
                return;
            }
       
            _asyncManager.RunAsync( () => {
                NZDebug.Enter("NZCore::SendPing");
                if( _sessionConnection.IsOpen() == false )
                {
                    RunOnMainThread( () => {
                        if( _gameServerPlayerId != null && _gameServerAccessToken != null )
                        {
                            ConnectGameServer( _gameServerPlayerId, _gameServerAccessToken, null );
                        }
                    } );
                }
            });
        }


        /// <summary>
        /// Needs a valid account and valid auth data, otherwise it reports 3002. On success, the
        /// token and expiry are updated in place on the existing auth data object and saved. On
        /// failure, memory is cleared (storage too for codes 401 and 406) and the session is
        /// closed.
        /// </summary>
        internal void RefreshZAT( Action<NZResult> callback )
        {
            if( AssertCallback( _account != null && _account.IsValid(), new NZResult(3002), callback ) )
            {
                return;
            }

            if( AssertCallback( _authData != null && _authData.IsValid(), new NZResult(3002), callback ) )
            {
                return;
            }

            NZSessionRequest zatRefreshRequest = NZSessionRequest.ZATRefreshRequest( _authData );
            SendRequest( zatRefreshRequest, delegate( NZResult result, Dictionary<string, object> content ) {
                try
                {
                    if( result.isSuccess )
                    {
                        _authData.valrinorAccessToken = (string)content["zat"];
                        _authData.expiryTime = (long)content["zatExpiryTime"];

                        _authData.SaveToPersistentStorage();

                        NZDebug.Debug("NZCore::RefreshZAT result : " + result.ToString() );
                    }
                    else
                    {
                        RemoveAuthData( result.code == 401 || result.code == 406 );

                        CloseSession();
                        NZDebug.Error("NZCore::RefreshZAT result : " + result.ToString() );
                    }
                }
                catch( System.Exception e )
                {
                    NZDebug.Exception( e );
                    result = new NZResult(4001, e.ToString());
                }

                if( callback != null )
                {
                    callback( result );
                }
            });
        }

        /// <summary>
        /// Null until an infodesk update succeeds. A later failed session update keeps the previous
        /// value.
        /// </summary>
        public NZInfodesk infodesk 
        {
            get { return _infodesk; }
        }

        /// <summary>
        /// Fetches the infodesk data over HTTP without the session; Start uses it when no
        /// credentials are stored. The required values are checked in order, and the first empty
        /// one fails with code 4000 naming it.
        /// </summary>
        private void UpdateInfodeskViaHTTP( Action<NZResult> callback )
        {
            NZDebug.Verbose("NZCore::UpdateInfodeskViaHTTP");

            if( AssertCallback( !String.IsNullOrEmpty( NZCore.instance.configuration.infodeskUrl ), new NZResult(4000, "invalid infodeskUrl"), callback ) )
            {
                return;
            }

            if( AssertCallback( !String.IsNullOrEmpty( NZCore.instance.configuration.appId ), new NZResult(4000, "invalid appId"), callback ) )
            {
                return;
            }

            if( AssertCallback( !String.IsNullOrEmpty( NZCore.instance.configuration.appVersion ), new NZResult(4000, "invalid appVersion"), callback ) )
            {
                return;
            }

            if( AssertCallback( !String.IsNullOrEmpty( NZUnity.sdkVersion ), new NZResult(4000, "invalid sdkVersion"), callback ) )
            {
                return;
            }

            if( AssertCallback( !String.IsNullOrEmpty( NZSystemInternal.instance.os ), new NZResult(4000, "invalid os"), callback ) )
            {
                return;
            }

            if( AssertCallback( !String.IsNullOrEmpty( NZCore.instance.configuration.market ), new NZResult(4000, "invalid market"), callback ) )
            {
                return;
            }

            if( AssertCallback( !String.IsNullOrEmpty( NZSystemInternal.instance.languageCode ), new NZResult(4000, "invalid languageCode"), callback ) )
            {
                return;
            }

            if( AssertCallback( !String.IsNullOrEmpty( NZSystemInternal.instance.deviceId ), new NZResult(4000, "invalid deviceId"), callback ) )
            {
                return;
            }


            // Each value is appended without escaping, after a question mark added to infodeskUrl.
            StringBuilder url = new StringBuilder( NZCore.instance.configuration.infodeskUrl );

            url.Append( "?appId=" + NZCore.instance.configuration.appId );
            url.Append( "&appVer=" + NZCore.instance.configuration.appVersion );
            url.Append( "&sdkVer=" + NZUnity.sdkVersion );
            url.Append( "&os=" + NZSystemInternal.instance.os );
            url.Append( "&market=" + NZCore.instance.configuration.market );
            url.Append( "&lang=" + NZSystemInternal.instance.languageCode );
            url.Append( "&deviceId=" + NZSystemInternal.instance.deviceId );

            // For the Valrinor server type, a blocking HTTP call runs on a worker and the result is
            // moved back to the main thread. Other server types use the controller's web request,
            // whose callback is used directly.
            if ( configuration.serverType == NZConfiguration.NZServerType.Valrinor )
            {
                _asyncManager.RunAsync(delegate()
                {
                    
                    // A null or empty response is reported as 1001 with the text "Infodesk request
                    // fail".
                    string httpResponse = NZHttpRequest.GetResponse( url.ToString() );
                    
                    _asyncManager.QueueOnMainThread(delegate()
                    {
                        NZResult result = null;

                        if( !String.IsNullOrEmpty( httpResponse ) )
                        {
                            // When the body's content is present and non-null, it replaces
                            // _infodesk even if the status is missing or not a success. A body
                            // with no status gives 2003.
                            Dictionary<string, object> o = NZJson.JsonToObject<Dictionary<string,object>>( httpResponse );

                            if( o.ContainsKey( "content" ) && o["content"] != null ) _infodesk = new NZInfodesk((Dictionary<string, object>)o["content"]);

                            if( o.ContainsKey( "status" ) )
                            {
                                // status is unboxed as a long and narrowed to int. desc must be
                                // present whenever status is, or the lookup throws.
                                result = new NZResult( (int)(long)o["status"], (string)o["desc"] );
                                NZDebug.Debug("NZCore::UpdateInfodesk result : " + result );
                            }
                            else
                            {
                                result = new NZResult( 2003 );
                                NZDebug.Error("NZCore::UpdateInfodesk result : " + result );
                            }
                        }
                        else
                        {
                            result = new NZResult(1001, "Infodesk request fail");
                            NZDebug.Error("NZCore::UpdateInfodesk result : " + result );
                        }

                        if( callback != null )
                            {
                            callback( result );
                        }
                    });
                });
            }
            else
            {
                // The controller's request reports a success flag and a body. A false flag or an
                // empty body both give 1001; otherwise parsing matches the Valrinor branch.
                NZWWW.Request( NZUnity.instance.controller, url.ToString(), NZWWW.NZHttpMethod.Get, null, null,
                               delegate(bool res, string text) {
                    NZResult result = null;

                    if( res && !String.IsNullOrEmpty( text ) )
                    {
                        Dictionary<string, object> o = NZJson.JsonToObject<Dictionary<string,object>>( text );

                        if( o.ContainsKey( "content" ) && o["content"] != null ) _infodesk = new NZInfodesk((Dictionary<string, object>)o["content"]);

                        if( o.ContainsKey( "status" ) )
                        {
                            result = new NZResult( (int)(long)o["status"], (string)o["desc"] );
                            NZDebug.Debug("NZCore::UpdateInfodesk result : " + result );
                        }
                        else
                        {
                            result = new NZResult( 2003 );
                            NZDebug.Error("NZCore::UpdateInfodesk result : " + result );
                        }
                    }
                    else
                    {
                        result = new NZResult(1001, "Infodesk request fail");
                        NZDebug.Error("NZCore::UpdateInfodesk result : " + result );
                    }

                    if( callback != null )
                    {
                        callback( result );
                    }
                });
            }
        }

        /// <summary>
        /// Session-based counterpart used inside the login chain. It checks the same values as the
        /// HTTP version except infodeskUrl, then sends an infodesk request over the session. On
        /// success, the whole response content becomes _infodesk; on failure, the old data is kept
        /// and the result is passed on unchanged.
        /// </summary>
        private void UpdateInfodesk( Action<NZResult> callback )
        {
            NZDebug.Verbose("NZCore::UpdateInfodesk");

            if( AssertCallback( !String.IsNullOrEmpty( NZCore.instance.configuration.appId ), new NZResult(4000, "invalid appId"), callback ) )
            {
                return;
            }

            if( AssertCallback( !String.IsNullOrEmpty( NZCore.instance.configuration.appVersion ), new NZResult(4000, "invalid appVersion"), callback ) )
            {
                return;
            }

            if( AssertCallback( !String.IsNullOrEmpty( NZUnity.sdkVersion ), new NZResult(4000, "invalid sdkVersion"), callback ) )
            {
                return;
            }

            if( AssertCallback( !String.IsNullOrEmpty( NZSystemInternal.instance.os ), new NZResult(4000, "invalid os"), callback ) )
            {
                return;
            }

            if( AssertCallback( !String.IsNullOrEmpty( NZCore.instance.configuration.market ), new NZResult(4000, "invalid market"), callback ) )
            {
                return;
            }

            if( AssertCallback( !String.IsNullOrEmpty( NZSystemInternal.instance.languageCode ), new NZResult(4000, "invalid languageCode"), callback ) )
            {
                return;
            }

            if( AssertCallback( !String.IsNullOrEmpty( NZSystemInternal.instance.deviceId ), new NZResult(4000, "invalid deviceId"), callback ) )
            {
                return;
            }


            NZSessionRequest infodeskRequest = NZSessionRequest.InfodeskRequest();
            SendRequest( infodeskRequest, delegate( NZResult result, Dictionary<string, object> content ) {
                if( result.isSuccess )
                {
                    _infodesk = new NZInfodesk( content );
                    NZDebug.Debug("NZCore::UpdateInfodesk result : " + result.ToString() );
                }
                else
                {
                    NZDebug.Error("NZCore::UpdateInfodesk result : " + result.ToString() );
                }

                if( callback != null )
                {
                    callback( result );
                }
            }); 
        }

    }
}
