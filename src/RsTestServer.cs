/*
 * Inspector-editable server address, endpoint paths and request bodies for login and user creation
 * on a test server.
 */
using ZenteDex;
using ZenteDex.Network;
using UnityEngine;

public class RsTestServer : MonoBehaviour
{
    public string Url = "http://203.0.113.10:10005/myroom";
    public string AddUrlLogin = "session/login";
    public Req_Login ReqLogin = new Req_Login();

    public string AddUrlCreateUser = "session/login";
    public Req_CreateUser ReqCreateUser = new Req_CreateUser();
}
