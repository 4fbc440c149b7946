/*
 * Shared static helpers for the game client, grouped by topic: millisecond Unix-time conversion
 * and time labels, Transform hierarchy searches, NGUI widget setters that do nothing for null
 * targets, shop price and sale display, invite cooldowns, colour-table lookups, unlock listings,
 * furniture tile placement, and asset loading that switches between asset bundles and Resources
 * according to RsLoadAsset's build info. Most methods stand alone and read the DBC_* game tables
 * and singletons such as RsGlobalUserMgr, RsNetwork and RsUIMode directly. Some static state is
 * shared between calls. One StringBuilder serves GetFullName, MergeStrings and
 * RemoveCallstackLine, and a second serves GetLabelTime along with its cached unit words.
 * ShowNotEnoughValueMsgBox stores the shop tab that its message-box callback later reads, and the
 * exception reports keep a throttle time. Methods that share a buffer empty it on entry, so their
 * calls must not overlap.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenteDex;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;
using PathologicalGames;

public static partial class RsUtil
{
    /// <summary>
    /// Plain container of five unsigned counters, each starting at zero.
    /// </summary>
    public class MemoryInfo
    {
        public uint totalAllocatedMemory = 0;
        public uint totalReservedMemory = 0;
        public uint totalUnusedReservedMemory = 0;
        public uint monoHeapSize = 0;
        public uint monoUsedSize = 0;
    }

    /// <summary>
    /// Error kinds passed to ShowQuitBox, which shows the numeric value in its message box;
    /// numbering starts at 6000 and each following member is one higher, so RsNetGameData_Is_Null
    /// is 6003.
    /// </summary>
    public enum eReLoginKind
    {
        RsUITweenAnimManager_Is_Null = 6000,
        RsUISoundManager_Is_Null,
        RsPrefabPool_Is_Null,
        RsNetGameData_Is_Null,
    }

    /// <summary>
    /// Tick count of the Unix epoch; the helpers below divide the difference by
    /// TicksPerMillisecond, so every "unix timestamp" in this class is in milliseconds, not
    /// seconds.
    /// </summary>
    const long TICKS_AT_EPOCH = 621355968000000000;   //DateTime값을 유닉스타임스탬프로 바꾸기위해 사용
    /// <summary>
    /// Fixed 8-hour offset added by UnixTimeStampToKstTime; StringToDateTime and
    /// IsAvailableByDateTime move parsed table dates 8 hours the other way.
    /// </summary>
    static TimeSpan kstSpan = new TimeSpan(8, 0, 0);

    /// <summary>
    /// Takes milliseconds since the epoch and returns a UTC DateTime: 1500 adds 15,000,000 ticks,
    /// i.e. 1.5 seconds after the epoch. Negative values give times before the epoch.
    /// </summary>
    public static System.DateTime UnixTimeStampToDateTime(long unixTimeStamp)
    {
        System.DateTime dtDateTime = new DateTime(TICKS_AT_EPOCH + (unixTimeStamp * TimeSpan.TicksPerMillisecond), DateTimeKind.Utc);
        return dtDateTime;
    }

    /// <summary>
    /// Inverse of UnixTimeStampToDateTime, in milliseconds. Ticks are read as they are and Kind is
    /// ignored, so a local or unspecified DateTime is treated as UTC; ticks below a millisecond are
    /// dropped by integer division.
    /// </summary>
    public static long DateTimeToUnixTimeStamp(System.DateTime obj)
    {
        return (obj.Ticks - TICKS_AT_EPOCH) / TimeSpan.TicksPerMillisecond;
    }

    /// <summary>
    /// The UTC time shifted 8 hours ahead; the result still carries DateTimeKind.Utc, so calling
    /// ToLocalTime on it would shift it again.
    /// </summary>
    public static System.DateTime UnixTimeStampToKstTime(long unixTimeStamp)
    {
        return UnixTimeStampToDateTime(unixTimeStamp) + (kstSpan);
    }

    /// <summary>
    /// Adds a millisecond offset to startTime and labels the result UTC whatever startTime's Kind
    /// was; 60000 adds one minute.
    /// </summary>
    public static System.DateTime AddedDateTime(System.DateTime startTime, long unixTimeStamp)
    {
        return new DateTime(startTime.Ticks + unixTimeStamp * TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
    }

    /// <summary>
    /// Axis bit flags for SetVectorByCalType: x, y and z take one bit each and the combined
    /// constants are their sums, e.g. eXZ = 1 + 4 = 5.
    /// </summary>
    public const int eX = 1;
    public const int eY = 2;
    public const int eZ = 4;
    public const int eXY = 3;
    public const int eYZ = 6;
    public const int eXZ = 5;
    public const int eXYZ = 7;

    /// <summary>
    /// Asks Unity to quit; in the editor Application.Quit has no effect.
    /// </summary>
    public static void ApplicationQuit(bool debugOptionSetting = false, eRsDebug forceOption = eRsDebug.NONE)
    {
        Application.Quit();
    }

    public static void ApplicationPasue()
    {
    }

    /// <summary>
    /// Copies only the axes whose bits are set in calType from newPos into a copy of pos: with eXZ
    /// (5), pos (1,2,3) and newPos (7,8,9) give (7,2,9). A calType of 0 returns pos unchanged.
    /// </summary>
    public static Vector3 SetVectorByCalType(Vector3 pos, Vector3 newPos, int calType)
    {
        Vector3 result = pos;
        if ((calType & eX) != 0)
            result.x = newPos.x;
        if ((calType & eY) != 0)
            result.y = newPos.y;
        if ((calType & eZ) != 0)
            result.z = newPos.z;

        return result;
    }

    //Note :: 0~1보간 실수값에 대해 pow 합니다.
    public static float LerpPow(float start, float end, float f, float pow)
    {
        // Clamping first keeps Pow away from a negative base, which gives NaN for fractional
        // powers; f 0.5 with pow 2 becomes 0.25, so start 0 and end 100 give 25.
        f = Mathf.Clamp01(f);
        f = Mathf.Pow(f, pow);
        return Mathf.Lerp(start, end, f);
    }

    //Note :: 0~1보간 실수값에 대해 pow 합니다.
    public static Vector3 LerpPow(Vector3 start, Vector3 end, float f, float pow)
    {
        // Unlike the float overload, f is not clamped before Pow; Vector3.Lerp then clamps the
        // powered value to 0..1.
        f = Mathf.Pow(f, pow);
        return Vector3.Lerp(start, end, f);
    }

    // local 좌표 변환
    static public void InitLocal(Transform trans)
    {
        // Puts the object exactly on its parent's origin with no rotation and unit scale.
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
    }

    // 베지어 계산함수
    static public Vector2 ComputeBezier3(Vector2 p1, Vector2 p2, Vector2 p3, float mu)
    {
        Vector2 pos = Vector2.zero;

        float mum1, mum12;
        // Quadratic Bezier: weights (1-mu)^2, 2(1-mu)mu and mu^2 for p1, p2, p3 always sum to 1,
        // so mu 0 gives p1, mu 1 gives p3 and mu 0.5 gives 0.25*p1 + 0.5*p2 + 0.25*p3. mu is not
        // clamped, so values outside 0..1 extrapolate.
        float mu2 = mu * mu;
        mum1 = 1 - mu;
        mum12 = mum1 * mum1;

        pos.x = (p1.x * mum12 + 2 * p2.x * mum1 * mu + p3.x * mu2);
        pos.y = (p1.y * mum12 + 2 * p2.y * mum1 * mu + p3.y * mu2);

        return pos;
    }

    /// <summary>
    /// Same quadratic Bezier as ComputeBezier3, evaluated on all three axes.
    /// </summary>
    static public Vector3 ComputeBezier3ToVec3(Vector3 p1, Vector3 p2, Vector3 p3, float mu)
    {
        Vector3 pos = Vector3.zero;

        float mum1, mum12;
        float mu2 = mu * mu;
        mum1 = 1 - mu;
        mum12 = mum1 * mum1;

        pos.x = (p1.x * mum12 + 2 * p2.x * mum1 * mu + p3.x * mu2);
        pos.y = (p1.y * mum12 + 2 * p2.y * mum1 * mu + p3.y * mu2);
        pos.z = (p1.z * mum12 + 2 * p2.z * mum1 * mu + p3.z * mu2);
        return pos;
    }

    /// <summary>
    /// Cubic Bezier with weights (1-mu)^3, 3mu(1-mu)^2, 3mu^2(1-mu) and mu^3; at mu 0.5 these are
    /// 0.125, 0.375, 0.375 and 0.125. The curve starts at p1 and ends at p4, and p2 and p3 only
    /// pull it.
    /// </summary>
    static public Vector2 ComputeBezier4(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, float mu)
    {
        Vector2 pos = Vector2.zero;
        float mum1 = 1 - mu;
        float mum1Sq = mum1 * mum1;
        float mum1Cu = mum1Sq * mum1;
        float muSq = mu * mu;
        float muCu = muSq * mu;
        float mumum1 = 3 * mu * mum1Sq;
        float mumumu1 = 3 * muSq * mum1;

        pos.x = (mum1Cu * p1.x + mumum1 * p2.x + mumumu1 * p3.x + muCu * p4.x);
        pos.y = (mum1Cu * p1.y + mumum1 * p2.y + mumumu1 * p3.y + muCu * p4.y);

        return pos;
    }

    // Point3 인수를 포인트로 변환후 처리하는법
    static public Vector2 ComputeBezier4(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float mu)
    {
        Vector2 pos = Vector2.zero;
        // Takes Vector3 points but evaluates only x and y and returns a Vector2, so any z values
        // are dropped.
        float mum1 = 1 - mu;
        float mum1Sq = mum1 * mum1;
        float mum1Cu = mum1Sq * mum1;
        float muSq = mu * mu;
        float muCu = muSq * mu;
        float mumum1 = 3 * mu * mum1Sq;
        float mumumu1 = 3 * muSq * mum1;

        pos.x = (mum1Cu * p1.x + mumum1 * p2.x + mumumu1 * p3.x + muCu * p4.x);
        pos.y = (mum1Cu * p1.y + mumum1 * p2.y + mumumu1 * p3.y + muCu * p4.y);
        return pos;
    }

    /// <summary>
    /// Three-dimensional version of the cubic Bezier above, evaluating z with the same weights.
    /// </summary>
    static public Vector3 ComputeBezier4ToVec3(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float mu)
    {
        Vector3 pos = Vector3.zero;
        float mum1 = 1 - mu;
        float mum1Sq = mum1 * mum1;
        float mum1Cu = mum1Sq * mum1;
        float muSq = mu * mu;
        float muCu = muSq * mu;
        float mumum1 = 3 * mu * mum1Sq;
        float mumumu1 = 3 * muSq * mum1;

        pos.x = (mum1Cu * p1.x + mumum1 * p2.x + mumumu1 * p3.x + muCu * p4.x);
        pos.y = (mum1Cu * p1.y + mumum1 * p2.y + mumumu1 * p3.y + muCu * p4.y);
        pos.z = (mum1Cu * p1.z + mumum1 * p2.z + mumumu1 * p3.z + muCu * p4.z);

        return pos;
    }

    /// <summary>
    /// Returns null only for a null go. If go itself has a T the list holds just that one;
    /// otherwise it holds the T of every ancestor that has one, nearest first. GetComponent gives
    /// at most one T per object.
    /// </summary>
    static public System.Collections.Generic.List<T> FindInParentsAll<T>(GameObject go) where T : Component
    {
        System.Collections.Generic.List<T> temp = new System.Collections.Generic.List<T>();

        if (go == null) return null;
        T comp = go.GetComponent<T>();

        if (comp == null)
        {
            Transform t = go.transform.parent;
            while (t != null)
            {
                comp = t.gameObject.GetComponent<T>();
                if (comp != null)
                {
                    temp.Add(comp);
                }

                t = t.parent;
            }
        }
        else
        {
            temp.Add(comp);
        }
        return temp;
    }

    /// <summary>
    /// Nearest T on go or its ancestors, go first; the loop stops at the first hit, and null means
    /// none up to the root.
    /// </summary>
    static public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        T comp = go.GetComponent<T>();

        if (comp == null)
        {
            Transform t = go.transform.parent;
            while (t != null && comp == null)
            {
                comp = t.gameObject.GetComponent<T>();
                t = t.parent;
            }
        }
        return comp;
    }

    /// <summary>
    /// Looks only at the topmost ancestor (the transform with no parent, which is go itself for a
    /// root) and returns its T or null; objects in between are not searched.
    /// </summary>
    static public T FindInRoot<T>(GameObject go) where T : Component
    {
        if (go == null) return null;

        Transform t = go.transform;
        while (t != null)
        {
            if (t.parent == null)
            {
                return t.gameObject.GetComponent<T>();
            }

            t = t.parent;
        }

        return null;
    }

    /// <summary>
    /// Depth-first, pre-order search: each child is tested before its own children and the first
    /// match wins. bConstainsName switches from exact equality to a case-sensitive substring test,
    /// and bRecursive false limits the search to direct children. find itself is never tested.
    /// </summary>
    static public Transform FindChild(Transform find, string name, bool bConstainsName = false, bool bRecursive = true)
    {
        for (int i = 0; i < find.childCount; i++)
        {
            Transform child = find.GetChild(i);
            if (!bConstainsName)
            {
                if (child.name == name) return child;
            }
            else
            {
                if (child.name.Contains(name)) return child;
            }

            if (bRecursive)
            {
                Transform t = FindChild(child, name, bConstainsName, bRecursive);
                if (t != null) return t;
            }
        }
        return null;
    }

    /// <summary>
    /// Reuses the first direct child with this exact name, applying acitveSelf to it even when it
    /// already exists. Otherwise it creates a child on the parent's layer; assigning parent keeps
    /// the world pose, so InitLocal afterwards moves it onto the parent's origin.
    /// </summary>
    static public Transform FindChildOrMake(Transform find, string name, bool acitveSelf = true)
    {
        for (int i = 0; i < find.childCount; i++)
        {
            Transform child = find.GetChild(i);
            if (child.name == name)
            {
                child.gameObject.SetActive(acitveSelf);
                return child;
            }
        }

        GameObject go = new GameObject(name);
        Transform trans = go.transform;
        trans.gameObject.layer = find.gameObject.layer;
        trans.parent = find;
        trans.gameObject.SetActive(acitveSelf);
        RsUtil.InitLocal(trans);
        return trans;
    }

    /// <summary>
    /// Destroys the first direct child with this exact name and reports whether one was found.
    /// Unity defers the destruction to the end of the frame, so until then the child still counts
    /// in childCount.
    /// </summary>
    static public bool RemoveChild(Transform find, string name)
    {
        for (int i = 0; i < find.childCount; i++)
        {
            Transform child = find.GetChild(i);
            if (child.name == name)
            {
                UnityEngine.Object.DestroyObject(child.gameObject);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Depth-first like FindChild, matching names that contain name but skipping any whose name
    /// contains "EffNode"; the children of a skipped node are still searched.
    /// </summary>
    static public Transform FindSimilarChild(Transform find, string name)
    {
        for (int i = 0; i < find.childCount; i++)
        {
            Transform child = find.GetChild(i);
            if (child.name.Contains(name) && !child.name.Contains("EffNode"))
                return child;

            Transform t = FindSimilarChild(child, name);
            if (t)
                return t;
        }
        return null;
    }

    /// <summary>
    /// GetComponentsInChildren includes find itself and leaves out inactive objects; the first T
    /// whose object name equals name exactly is returned.
    /// </summary>
    static public T FindChild<T>(Transform find, string name) where T : Component
    {
        T[] arComponentList = find.gameObject.GetComponentsInChildren<T>();
        for (int i = 0; i < arComponentList.Length; i++)
        {
            if (arComponentList[i].name == name)
            {
                return arComponentList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Collects T from descendants of find into list without clearing it. curDepth is 0 for direct
    /// children, and recursion goes one level deeper while curDepth &lt; limitDepth. A negative
    /// limitDepth means no limit, so the default 0 stops at direct children. A forceDepth of 0 or
    /// more collects only at that depth: limitDepth 1 with forceDepth 1 walks children and
    /// grandchildren but returns only the grandchildren's T.
    /// </summary>
    static public void FindChildsInDepth<T>(Transform find, ref List<T> list, int limitDepth = 0, bool sortByName = false, int forceDepth = -1, int curDepth = 0) where T : Component
    {
        int childCount = find.childCount;
        if (sortByName)
        {
            System.Collections.Generic.List<Transform> transList = new List<Transform>();
            for (int i = 0; i < childCount; i++)
            {
                Transform child = find.GetChild(i);
                if (child)
                {
                    transList.Add(child);
                }
            }

            // With sortByName the siblings on each level are visited in string.Compare name order
            // instead of hierarchy order; otherwise the walk is the same as the branch below.
            transList.Sort(RsUtil.SortByName);

            for (int i = 0; i < transList.Count; i++)
            {
                Transform child = transList[i];
                if (forceDepth < 0 || forceDepth == curDepth)
                {
                    T comp = child.GetComponent<T>();
                    if (comp != null)
                    {
                        list.Add(comp);
                    }
                }

                if (curDepth < limitDepth || limitDepth < 0)
                {
                    FindChildsInDepth<T>(child, ref list, limitDepth, sortByName, forceDepth, curDepth + 1);
                }
            }
        }
        else
        {
            for (int i = 0; i < childCount; i++)
            {
                Transform child = find.GetChild(i);
                if (forceDepth < 0 || forceDepth == curDepth)
                {
                    T comp = child.GetComponent<T>();
                    if (comp != null)
                    {
                        list.Add(comp);
                    }
                }

                if (curDepth < limitDepth || limitDepth < 0)
                {
                    FindChildsInDepth<T>(child, ref list, limitDepth, sortByName, forceDepth, curDepth + 1);
                }
            }
        }
    }

    /// <summary>
    /// Appends every descendant of find named exactly name, depth-first and pre-order; find itself
    /// is not tested and list is not cleared first.
    /// </summary>
    static public void FindChilds(Transform find, string name, ref List<Transform> list)
    {
        for (int i = 0; i < find.childCount; i++)
        {
            Transform child = find.GetChild(i);
            if (child.name == name)
            {
                list.Add(child);
            }

            FindChilds(child, name, ref list);
        }
    }

    /// <summary>
    /// For each direct child, adds the first T in that child's subtree, the child included.
    /// Children without one add nothing, and GetComponentInChildren skips inactive objects.
    /// </summary>
    static public List<T> FindFirstChilds<T>(Transform find) where T : Component
    {
        List<T> list = new List<T>();

        for (int i = 0; i < find.childCount; i++)
        {
            Transform child = find.GetChild(i);
            if (child != null)
            {
                T comp = child.gameObject.GetComponentInChildren<T>();
                if (comp != null)
                {
                    list.Add(comp);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Like FindChild&lt;T&gt; but appends every T whose object name equals name, including one on
    /// find itself; inactive objects are left out and list is not cleared.
    /// </summary>
    static public void FindChilds<T>(Transform find, string name, ref List<T> list) where T : Component
    {
        T[] arComponentList = find.gameObject.GetComponentsInChildren<T>();
        for (int i = 0; i < arComponentList.Length; i++)
        {
            if (arComponentList[i].name == name)
            {
                list.Add(arComponentList[i]);
            }
        }
    }

    /// <summary>
    /// Returns startName followed by the smallest number from 0 that no direct child uses: with
    /// children Slot0 and Slot1 it gives "Slot2". Deeper descendants are not checked. The loop
    /// always ends because at most childCount numbers can be taken.
    /// </summary>
    static public string FindUnUsedChildNumberName(Transform find, string startName)
    {
        int number = 0;
        while (true)
        {
            string testName = string.Format("{0}{1}", startName, number);
            bool isFind = false;
            for (int i = 0; i < find.childCount; i++)
            {
                Transform child = find.GetChild(i);

                if (child != null &&
                    child.name == testName)
                {
                    isFind = true;
                    break;
                }
            }

            if (isFind == false)
            {
                return testName;
            }

            number++;
        }
    }

    /// <summary>
    /// Comparison for Transform lists; string.Compare is culture-sensitive, so the order can differ
    /// from ordinal order.
    /// </summary>
    static public int SortByName(Transform a, Transform b)
    {
        return string.Compare(a.name, b.name);
    }

    static public int SortByName<T>(T a, T b) where T : Component
    {
        return string.Compare(a.gameObject.name, b.gameObject.name);
    }

    /// <summary>
    /// Sorts in place with the generic SortByName, by the owning GameObject's name.
    /// </summary>
    static public void SortByName<T>(T[] objectArray) where T : Component
    {
        Array.Sort(objectArray, SortByName);
    }

    /// <summary>
    /// Every loaded object of type T; FindObjectsOfType leaves out inactive ones.
    /// </summary>
    static public T[] FindActive<T>() where T : Component
    {
        return (UnityEngine.Object.FindObjectsOfType(typeof(T)) as T[]);
    }

    /// <summary>
    /// SetActive is called only when activeSelf would change, and a null target does nothing.
    /// activeSelf is the object's own flag, so an object under an inactive parent can be set active
    /// and still not appear.
    /// </summary>
    static public void SetActive(MonoBehaviour mono, bool active)
    {
        if (mono != null && mono.gameObject.activeSelf != active)
        {
            mono.gameObject.SetActive(active);
        }
    }

    static public void SetActive(GameObject obj, bool active)
    {
        if (obj != null && obj.activeSelf != active)
        {
            obj.SetActive(active);
        }
    }

    static public void SetActive(UIWidget widget, bool active)
    {
        if (widget != null && widget.gameObject.activeSelf != active)
        {
            widget.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// False for a null widget; otherwise the widget object's own activeSelf, which does not tell
    /// whether it is visible through its parents.
    /// </summary>
    static public bool GetActive(UIWidget widget)
    {
        if (widget != null)
        {
            return widget.gameObject.activeSelf;
        }
        return false;
    }

    /// <summary>
    /// Records an invite to uuid in the local table, keyed first by the signed-in user's id,
    /// storing the last packet's server time in milliseconds. If uuid is already listed it returns
    /// false and changes nothing; otherwise it saves the table and returns true.
    /// </summary>
    public static bool AddLocalInviteInfo(string uuid, bool IsOneDay = false)
    {
        string userID = RsNetwork.Get.UserID;

        if (!RsGlobalLocalDBMgr.Get.InviteInfos.ContainsKey(userID))
        {
            RsGlobalLocalDBMgr.Get.InviteInfos.Add(userID, new Dictionary<string, long>());
        }

        if (!RsGlobalLocalDBMgr.Get.InviteInfos[userID].ContainsKey(uuid))
        {
            if (!IsOneDay)
            {
                RsGlobalLocalDBMgr.Get.InviteInfos[userID].Add(uuid, RsUtil.DateTimeToUnixTimeStamp(RsNetwork.PacketRecvServerTime));
            }
            else
            {
                // Backdating by one day less than the wait ends the IsPossibleInviteFriend
                // cooldown one day from now: with a 7-day wait the stored time is 6 days ago, and
                // 7 days after that is tomorrow.
                DateTime tempTime = RsNetwork.PacketRecvServerTime.AddDays(-(RsServerConstants.Get.KAKAO_INVITE_WAIT_TIME_DAY - 1));
                RsGlobalLocalDBMgr.Get.InviteInfos[userID].Add(uuid, RsUtil.DateTimeToUnixTimeStamp(tempTime));
            }

            RsGlobalLocalDBMgr.Get.SaveInviteInfo();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Valrinor keeps the last invite time as a date string on the server. Other kinds use the local
    /// per-user table filled by AddLocalInviteInfo.
    /// </summary>
    public static bool IsPossibleInviteFriend(string uuid)
    {
        // Server-side record: no entry means no earlier invite, so inviting is allowed.
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            string result = string.Empty;

            if (!RsNetworkEtcData.Get.TryGetLoadedEtcData(eEtcDataType.FriendInvite, uuid, out result))
            {
                return true;
            }

            DateTime lastInviteTime;

            // A record that parses and whose wait has fully passed frees the friend, and the
            // friend is queued in RsRequest.RemoveFriendIds when that list exists. The comparison
            // is strict, so at the exact end of the wait the answer is still false. A record that
            // does not parse as a date also gives false.
            if (DateTime.TryParse(result, out lastInviteTime) && lastInviteTime.AddDays(RsServerConstants.Get.KAKAO_INVITE_WAIT_TIME_DAY) < RsNetwork.PacketRecvServerTime)
            {
                if (RsRequest.RemoveFriendIds != null)
                {
                    RsRequest.RemoveFriendIds.Add(uuid);
                }

                return true;
            }
            else
            {
                return false;
            }
         }
        else
        {
            // Local table path: a user with no table yet, or a uuid not in it, may be invited.
            string userID = RsNetwork.Get.UserID;

            if (!RsGlobalLocalDBMgr.Get.InviteInfos.ContainsKey(userID))
            {
                return true;
            }

            if (RsGlobalLocalDBMgr.Get.InviteInfos[userID].ContainsKey(uuid))
            {
                // Stored values are the millisecond timestamps written by AddLocalInviteInfo; an
                // expired entry is removed from the in-memory table before true is returned.
                DateTime lastInviteTime = RsUtil.UnixTimeStampToDateTime(RsGlobalLocalDBMgr.Get.InviteInfos[userID][uuid]);

                if (lastInviteTime.AddDays(RsServerConstants.Get.KAKAO_INVITE_WAIT_TIME_DAY) < RsNetwork.PacketRecvServerTime)
                {
                    RsGlobalLocalDBMgr.Get.InviteInfos[userID].Remove(uuid);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Same test as the server-side branch of IsPossibleInviteFriend, but reads the FriendWakeUp
    /// record while using the same invite wait constant. No record means allowed and an unparsable
    /// record means not allowed. An expired record is queued in RsRequest.RemoveFriendIds.
    /// </summary>
    public static bool IsPossibleWakeUpFriend(string uuid)
    {

        string result = string.Empty;

        if (!RsNetworkEtcData.Get.TryGetLoadedEtcData(eEtcDataType.FriendWakeUp, uuid, out result))
        {
            return true;
        }

        DateTime lastInviteTime;

        if (DateTime.TryParse(result, out lastInviteTime) && lastInviteTime.AddDays(RsServerConstants.Get.KAKAO_INVITE_WAIT_TIME_DAY) < RsNetwork.PacketRecvServerTime)
        {
            if (RsRequest.RemoveFriendIds != null)
            {
                RsRequest.RemoveFriendIds.Add(uuid);
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Maps the three currency rewards to their price types; any other reward gives DEFAULT.
    /// </summary>
    public static Ref_PriceType GetPriceTypeByRewardType(Ref_RewardType rewardType)
    {
        switch (rewardType)
        {
            case Ref_RewardType.GOLD: return Ref_PriceType.GOLD;
            case Ref_RewardType.CASH: return Ref_PriceType.CASH;
            case Ref_RewardType.HEART: return Ref_PriceType.HEART;
            default: return Ref_PriceType.DEFAULT;
        }
    }

    /// <summary>
    /// Cash counts free and paid cash together, so 30 free plus 70 paid gives 100; price types
    /// without a case give 0.
    /// </summary>
    public static long GetTotalValueByPriceType(Ref_PriceType priceType, UserMoney money)
    {
        switch (priceType)
        {
            case Ref_PriceType.GOLD: return money.gold;
            case Ref_PriceType.CASH: return money.cashFree + money.cashPay;
            case Ref_PriceType.HEART: return money.heart;
            default: return 0;
        }
    }

    /// <summary>
    /// Shows a shop entry's sale badge and optional tag icon. The sale label always gets "{rate}%"
    /// text, even "0%", but its sprite shows only for a positive rate. When a sale sprite is
    /// passed, an active sale hides the tag icon, and a SALE tag with no positive rate is hidden in
    /// every case. A shown tag takes its text and colour from the icon-tag and colour-list tables.
    /// </summary>
    public static void SetShopTagInfo(Ref_IconTagType IconTagType, UISprite TagIconSprite, UILabel TagIconLabel,
                                      int SaleRate = 0, UISprite SaleIconSprite = null, UILabel SaleIconLabel = null)
    {
        bool IsShowTagIcon = false;
        bool IsSaleValue = SaleRate > 0;

        // SaleIcon Setting
        SetLabelText(SaleIconLabel, string.Format("{0}%", SaleRate));
        SetActive(SaleIconSprite, IsSaleValue);

        // TagIcon Setting
        if (null == SaleIconSprite) // 세일아이콘이 없을경우
        {
            IsShowTagIcon = IconTagType != Ref_IconTagType.NONE;
        }
        else // 세일 아이콘이 있을 경우
        {
            IsShowTagIcon = IconTagType != Ref_IconTagType.NONE && !IsSaleValue;
        }

        // 특수 처리
        if (IsShowTagIcon && IconTagType == Ref_IconTagType.SALE && SaleRate <= 0)
        {
            IsShowTagIcon = false;
        }

        SetActive(TagIconSprite, IsShowTagIcon);
        SetActive(TagIconLabel, IsShowTagIcon);

        // TagIcon Text Setting
        if (IsShowTagIcon)
        {
            if (IconTagType == Ref_IconTagType.NONE)
            {
                return;
            }

            // TagIcon Text Setting
            var dbdIconTagTypeText = DBC_IconTagType.GetData((int)IconTagType, true);
            // If the tag row or its colour row is missing, the method returns with the icon
            // already shown but its text or colour left as it was.
            if (dbdIconTagTypeText == null)
            {
                return;
            }

            SetLabelText(TagIconLabel, dbdIconTagTypeText.Name);

            // TagIcon Color Setting
            var dbIconTagColor = DBC_ColorListData.GetData(dbdIconTagTypeText.ColorId, true);
            if (dbIconTagColor == null)
            {
                return;
            }

            // Colour-list channels are stored as 0..255 and scaled to Unity's 0..1, so 255 becomes
            // 1.0 and 128 about 0.502.
            Color tagIconColor = new Color(dbIconTagColor.ColorR * 1f / 255f, dbIconTagColor.ColorG * 1f / 255f, dbIconTagColor.ColorB * 1f / 255f, dbIconTagColor.ColorA * 1f / 255f);
            SetWidgetColor(TagIconSprite, tagIconColor);

            if (TagIconSprite != null)
            {
                TagIconSprite.UpdateAnchors();
            }
        }
    }

    /// <summary>
    /// Fills the price labels and currency icon. With a positive SaleRate, the sale label shows the
    /// original price and the main label the discounted one. REALCASH prices then go to
    /// SetBillingPriceInfo, which can replace the main label with the store's own price text. A
    /// missing price-type row returns before the icon, the sale-line anchors and PriceAlign are
    /// touched.
    /// </summary>
    public static void SetShopPriceInfo(Ref_IconTagType IconTagType, Ref_PriceType PriceType, double PriceValue, int SaleRate,
                                        UILabel PriceValueLabel, UISprite PriceIconSprite, RsUIChildWidgetAlign PriceAlign = null,
                                        UILabel SalePriceValueLabel = null, UISprite SaleLineSprite = null,
                                        BillingPriceData billingPriceData = null)
    {

        bool IsSaleValue = SaleRate > 0;

        SetActive(SaleLineSprite, IsSaleValue);
        SetActive(SalePriceValueLabel, IsSaleValue);

        if (IsSaleValue)
        {
            // {0:#,0.##} groups thousands and shows at most two decimals with the current
            // culture's separators, so 1234.5 prints as 1,234.5.
            SetLabelText(SalePriceValueLabel, string.Format("{0:#,0.##}", PriceValue));
            // The discounted price is rounded up to a whole number: 1000 at 15% gives 850, and 999
            // at 10% gives 899.1, shown as 900.
            float SaleCuttValue = (float)(PriceValue * SaleRate * 0.01f);
            int NewPriceValue = (int)Mathf.Ceil((float)PriceValue - SaleCuttValue);
            SetLabelText(PriceValueLabel, string.Format("{0:#,0.##}", NewPriceValue));
        }
        else
        {
            SetLabelText(PriceValueLabel, string.Format("{0:#,0.##}", PriceValue));
        }

        // PriceIcon Setting
        var dbPriceIcon = DBC_PriceType.GetData((int)PriceType, true);
        if (dbPriceIcon == null)
        {
            return;
        }


        if (PriceType == Ref_PriceType.REALCASH)
        {
            SetBillingPriceInfo(PriceIconSprite, PriceValueLabel, billingPriceData);
        }
        else
        {
            SetActive(PriceIconSprite, true);
            RsUIAtlasManager.Get.SetSpriteInfo(PriceIconSprite, dbPriceIcon.AtlasType, dbPriceIcon.SmallIcon);
        }
        

        if (SaleLineSprite != null)
        {
            SaleLineSprite.UpdateAnchors();
        }

        if (PriceAlign != null)
        {
            PriceAlign.ReAlign();
        }
    }

    /// <summary>
    /// Shows a store price. The icon name is the price-type row's SmallIcon followed by the
    /// currency code. If the sprite's atlas has that sprite, the icon is shown next to the numeric
    /// price; otherwise the icon is hidden and the store's localized price string is shown. A null
    /// priceData changes nothing.
    /// </summary>
    public static void SetBillingPriceInfo(UISprite sprite, UILabel label, BillingPriceData priceData)
    {
        if (priceData == null)
        {
            return;
        }

        // A fixed price-type row supplies the icon prefix and atlas; without it the icon name
        // stays empty, no atlas sprite is found, and the localized price branch is taken.
        var dbPriceIcon = DBC_PriceType.GetData(98, true);
        UISpriteData atlasIconSpriteData = null;
        string iconName = string.Empty;
        Type_AtlasType atlasType = Type_AtlasType.ICONATLAS;

        if (dbPriceIcon != null)
        {
            iconName = dbPriceIcon.SmallIcon + priceData.currencyCode;

            if (null != sprite && null != sprite.atlas)
            {
                atlasIconSpriteData = sprite.atlas.GetSprite(iconName);
            }

            atlasType = dbPriceIcon.AtlasType;
        }

        if (atlasIconSpriteData != null)
        {
            SetActive(sprite, true);
            RsUIAtlasManager.Get.SetSpriteInfo(sprite, atlasType, iconName);
            SetLabelText(label, string.Format("{0:#,0.##}", priceData.price));
        }
        else
        {
            SetActive(sprite, false);
            SetLabelText(label, priceData.localizedPrice);
        }
    }

    /// <summary>
    /// True when the user owns any item of the same item group, either in the inventory or placed
    /// on the current home field; an unknown item id gives false.
    /// </summary>
    public static bool IsHaveGroupItem(int ItemId)
    {
        var itemData = DBC_ItemData.GetData(ItemId, true);
        if (itemData == null)
        {
            return false;
        }

        List<CDInventoryUniqItem> result = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemsbyItemGroupId(itemData.ItemGroupId);
        if (result != null && result.Count > 0)
        {
            return true;
        }

        List<CDFieldObject> listResult = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectsByItemGroupId(itemData.ItemGroupId);
        if (listResult != null && listResult.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Shows or hides through the object's RsUITweenAnimPlayer, neither instant nor simulated, when
    /// it has one, and with plain SetActive otherwise. A null object does nothing.
    /// </summary>
    static public void SetActiveWithTweenPlayer(GameObject obj, bool active)
    {
        if (obj != null)
        {
            RsUITweenAnimPlayer comp = obj.GetComponent<RsUITweenAnimPlayer>();
            if (comp != null)
            {
                comp.SetActiveWithTween(active, false, false);
            }
            else
            {
                SetActive(obj, active);
            }
        }
    }

    /// <summary>
    /// Same as the two-argument overload but passes instant and isSimulate through to the tween
    /// player.
    /// </summary>
    static public void SetActiveWithTweenPlayer(GameObject obj, bool active, bool instant, bool isSimulate = false)
    {
        if (obj != null)
        {
            RsUITweenAnimPlayer comp = obj.GetComponent<RsUITweenAnimPlayer>();
            if (comp != null)
            {
                comp.SetActiveWithTween(active, instant, isSimulate);
            }
            else
            {
                SetActive(obj, active);
            }
        }
    }

    static public bool IsHaveTweenPlayer(this GameObject obj)
    {
        if (obj != null)
        {
            RsUITweenAnimPlayer comp = obj.GetComponent<RsUITweenAnimPlayer>();
            if (comp != null)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The tween player's ApplyBeginValue result, or false when there is no object or no player.
    /// </summary>
    static public bool ApplyBeginValueTweenPlayer(this GameObject obj, RsUITweenAnimPlayer.eTweenSelfState selfState)
    {
        if (obj != null)
        {
            RsUITweenAnimPlayer comp = obj.GetComponent<RsUITweenAnimPlayer>();
            if (comp != null && comp != null)
            {
                return comp.ApplyBeginValue(selfState);
            }
        }

        return false;
    }

    /// <summary>
    /// Sets every direct child active or inactive, unconditionally and without tweens;
    /// grandchildren keep their own flags.
    /// </summary>
    static public void SetActiveChilds(Transform parent, bool active)
    {
        for (int i = 0; i < parent.childCount; ++i)
        {
            Transform child = parent.GetChild(i);
            child.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Drives every RsUITweenAnimPlayer under obj, inactive ones included. obj's own SetActive is
    /// used only when no player exists anywhere in it, so an object whose players sit only on its
    /// children is not toggled itself.
    /// </summary>
    static public void SetActiveWithTweenPlayerInChildren(GameObject obj, bool active, bool instant = false)
    {
        if (obj != null)
        {
            RsUITweenAnimPlayer[] comp = obj.GetComponentsInChildren<RsUITweenAnimPlayer>(true);
            for (int i = 0; i < comp.Length; ++i)
            {
                if (comp[i] != null)
                {
                    comp[i].SetActiveWithTween(active, instant, false);
                }
            }

            if (comp.Length <= 0)
            {
                SetActive(obj, active);
            }
        }
    }

    /// <summary>
    /// Duration the player reports for the given state, or 0 when obj or its player is missing.
    /// </summary>
    static public float GetTweenSelfDuration(GameObject obj, RsUITweenAnimPlayer.eTweenSelfState selfState)
    {
        if (obj != null)
        {
            RsUITweenAnimPlayer player = obj.GetComponent<RsUITweenAnimPlayer>();
            if (player != null)
            {
                return player.GetTweenSelfDuration(selfState);
            }
        }

        return 0.0f;
    }

    /// <summary>
    /// Invalidates the UIRect on find if it has one. Otherwise it invalidates the first UIRect
    /// under each direct child and returns whether any were found.
    /// </summary>
    static public bool InvalidateUI(Transform find, bool includeChildren)
    {
        UIRect rect = find.gameObject.GetComponent<UIRect>();
        if (rect != null)
        {
            rect.Invalidate(includeChildren);
            return true;
        }
        else
        {
            List<UIRect> list = FindFirstChilds<UIRect>(find);
            for (int i = 0; i < list.Count; i++)
            {
                UIRect child = list[i];
                if (child != null)
                {
                    child.Invalidate(includeChildren);
                }
            }
            return list.Count > 0 ? true : false;
        }
    }

    /// <summary>
    /// A MaxStack of 0 stands for the default: 1 for unique items and 99 for others. A null row
    /// also gives 99.
    /// </summary>
    public static int GetItemMaxStack(this DBC_ItemData dbcItemData)
    {
        if (dbcItemData != null)
        {
            if (dbcItemData.IsUnique)
                return dbcItemData.MaxStack == 0 ? 1 : dbcItemData.MaxStack;
            else
                return dbcItemData.MaxStack == 0 ? 99 : dbcItemData.MaxStack;
        }
        else
            return 99;
    }

    /// <summary>
    /// Prices Count units of a shop goods entry and decides whether to go on. ItemValue is the
    /// goods amount times Count. The unit price comes from the item row for DEFAULT, ONETOMULTITYPE
    /// and USEITEMTYPE farm types, and from the linked farm row otherwise. The item's shop discount
    /// is applied with GetPriceValue. If Profile.PaymentPrice accepts the result, onFinish runs,
    /// behind an OK on a confirm box when IsAskUseCash is set and the price is cash. Otherwise the
    /// not-enough message is shown. A missing row gives false.
    /// </summary>
    public static bool CheckShopItemPrice(DBC_ShopGoods dbcShopGoodsData, int Count = 1, bool IsAskUseCash = false, System.Action onFinish = null)
    {
        if (dbcShopGoodsData == null)
        {
            return false;
        }

        int ItemId = dbcShopGoodsData.ItemId;
        int ItemValue = (dbcShopGoodsData.ItemValue * Count);

        DBC_ItemData dbcItemData = DBC_ItemData.GetData(ItemId, true);
        if (dbcItemData == null)
        {
            return false;
        }

        int DiscountCount = CDShop.Get.GetDisCountByItemId(dbcItemData.ItemId);

        int BasePriceValue = 0;
        Ref_PriceType PriceType = Ref_PriceType.DEFAULT;
        if (dbcItemData.FarmType == Type_FarmType.DEFAULT || dbcItemData.FarmType == Type_FarmType.ONETOMULTITYPE || dbcItemData.FarmType == Type_FarmType.USEITEMTYPE)
        {
            BasePriceValue = dbcItemData.BuyPriceValue * ItemValue;
            PriceType = dbcItemData.BuyPriceType;
        }
        else
        {
            DBC_FarmData dbFarm = DBC_FarmData.GetData(dbcItemData.FarmId, true);
            if (dbFarm == null)
            {
                return false;
            }

            BasePriceValue = dbFarm.BuyPriceValue * ItemValue;
            PriceType = dbFarm.BuyPriceType;
        }

        // Base 500 with a discount rate of 20 gives 400.
        int discountPrice = GetPriceValue(BasePriceValue, DiscountCount);
        if (RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(PriceType, discountPrice))
        {
            // The confirm box is given the undiscounted BasePriceValue and the price type's name.
            // The method returns true straight away, before the player answers; onFinish runs only
            // on OK.
            if (IsAskUseCash && PriceType == Ref_PriceType.CASH)
            {
                var dbPriceType = DBC_PriceType.GetData((int)(PriceType), true);
                if (dbPriceType == null)
                {
                    return false;
                }

                RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                {
                    if (result == Type_MessageBoxResult.OK)
                    {
                        if (onFinish != null)
                        {
                            onFinish();
                        }
                    }
                }, BasePriceValue, dbPriceType.Name);
            }
            else
            {
                if (onFinish != null) 
                {  
                    onFinish();
                }
            }

            return true;
        }
        else
        {
            ShowNotEnoughValueMsgBox(PriceType);
        }

        return false;
    }

    /// <summary>
    /// Applies a percentage discount and rounds up: 250 at 10% gives 225, and 99 at 15% gives
    /// 84.15, returned as 85. A rate of 0 returns the price unchanged and 100 gives 0.
    /// </summary>
    public static int GetPriceValue(int PriceValue, int SaleRate)
    {
        float SaleCuttValue = (float)(PriceValue * SaleRate * 0.01f);
        int priceValue = (int)Mathf.Ceil(PriceValue - SaleCuttValue);
        return priceValue;
    }

    /// <summary>
    /// Shop tab to open from the not-enough box. ShowNotEnoughValueMsgBox writes it just before
    /// showing the box, and _MoveStore reads it when the box is answered. If a second box is shown
    /// before the first is answered, both open the tab written last.
    /// </summary>
    static Type_ShopTapType MoveTabType = Type_ShopTapType.Max;
    /// <summary>
    /// Shows the matching not-enough message with _MoveStore as its callback. Action points send
    /// the player to the cash tab, like cash; other price types show nothing.
    /// </summary>
    public static void ShowNotEnoughValueMsgBox(Ref_PriceType priceType)
    {
        switch (priceType)
        {
            case Ref_PriceType.GOLD:
                {
                    MoveTabType = Type_ShopTapType.GOLD;
                    RsString.MsgBox(Ref_MessageBox.NotEnough_Gold, _MoveStore);
                }
                break;
            case Ref_PriceType.CASH:
                {
                    MoveTabType = Type_ShopTapType.CASH;
                    RsString.MsgBox(Ref_MessageBox.NotEnough_Cash, _MoveStore);
                }
                break;
            case Ref_PriceType.HEART:
                {
                    MoveTabType = Type_ShopTapType.HEART;
                    RsString.MsgBox(Ref_MessageBox.NotEnough_Heart, _MoveStore);
                }
                break;
            case Ref_PriceType.ACTIONPOINT:
                {
                    MoveTabType = Type_ShopTapType.CASH;
                    RsString.MsgBox(Ref_MessageBox.NotEnough_Energy, _MoveStore);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// On OK, opens the cash shop on MoveTabType. If the window is already showing, it switches tab
    /// and refreshes the scroll list; otherwise it sets the tab before starting the shop mode. Any
    /// other answer does nothing.
    /// </summary>
    static private void _MoveStore(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        if (result == Type_MessageBoxResult.OK)
        {
            if (RsUIMode.WindowShopCash.IsShowWindow)
            {
                RsUIMode.WindowShopCash.SetCashShopTab(MoveTabType);
                RsUIMode.WindowShopCash.UpdateLayoutScroll();
            }
            else
            {
                RsUIMode.WindowShopCash.SetCashShopTab(MoveTabType);
                RsUIMode.Begin(eRsUIMode.Shop_Cash, RsUIMode.eOption.useWindowTask);
            }
        }
    }

    /// <summary>
    /// Checks for room for AddCount of an item and explains when there is none. Items that use no
    /// slot always fit. Clothes first try the remaining wardrobe slots and then the user's own slot
    /// check; other items use only that check. On failure a no-space message is shown when the
    /// table's maximum is reached, or an extend window is offered. An unknown item gives false with
    /// no message.
    /// </summary>
    public static bool IsEnoghInventorySlot(int ItemId, int AddCount, int[] ReqItemId = null, int[] ReqItemValue = null)
    {
        DBC_ItemData dbcItemData = DBC_ItemData.GetData(ItemId, true);
        if (null == dbcItemData)
        {
            return false;
        }

        if (!dbcItemData.UseSlot)
        {
            return true;
        }
        else if (dbcItemData.ItemType == Ref_ItemType.CLOTHITEM)
        {
            int RemainCount = RsGlobalUserMgr.Get.MyData.Inventory.RemainUniqueSlotCount;
            if (RemainCount >= AddCount)
            {
                return true;
            }
            else
            {
                if (RsGlobalUserMgr.Get.MyData.IsEnoughInventorySlotCount(dbcItemData.ItemType, AddCount, ReqItemId, ReqItemValue))
                {
                    return true;
                }
                else
                {
                    if (RsNetGameData.Get.DressRoomSlotMaxCount <= RsGlobalUserMgr.Get.MyData.Inventory.MaxUniqueSlotCount)
                    {
                        RsString.MsgBox(Ref_MessageBox.Craft_Failed_No_Space);
                        return false;
                    }
                    else
                    {
                        // Below the wardrobe maximum, the extend window opens only when expansion
                        // is available; otherwise a message is shown instead.
                        if (RsGlobalUserMgr.Get.MyData.Inventory.IsDressRoomInvenExpand)
                        {
                            RsUIMode.WindowPopupExtend.ShowDressRoomExtendWindow();
                        }
                        else
                        {
                            RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Dressroom);
                        }

                        return false;
                    }
                }
            }
        }
        else
        {
            if (RsGlobalUserMgr.Get.MyData.IsEnoughInventorySlotCount(ItemId, AddCount, ReqItemId, ReqItemValue))
            {
                return true;
            }
            else
            {
                if (RsNetGameData.Get.InventorySlotMaxCount <= RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotCount)
                {
                    RsString.MsgBox(Ref_MessageBox.Craft_Failed_No_Space);
                    return false;
                }
                else
                {
                    RsUIMode.WindowPopupExtend.ShowInventoryExtendWindow(RsString.Get(Ref_GameString.Store_Failed_Add_Space));
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Builds a character from a friend's profile and equipped wardrobe items and shows it in
    /// ObjectHandler. Items are keyed by id and nulls are skipped; two items with the same id make
    /// Dictionary.Add throw ArgumentException. A null handler does nothing, but with a handler the
    /// item list must not be null.
    /// </summary>
    public static void SetFriendChar(RsObjectHandler ObjectHandler, UserProfile userProfile, List<UserDressroomItem> equipedDressroomItems)
    {
        if (ObjectHandler != null)
        {
            Dictionary<long, UserDressroomItem> dicEquipedDressroomItems = new Dictionary<long, UserDressroomItem>();
            for (int i = 0; i < equipedDressroomItems.Count; i++)
            {
                UserDressroomItem dressroomItem = equipedDressroomItems[i];
                if (dressroomItem != null)
                {
                    dicEquipedDressroomItems.Add(dressroomItem.id, dressroomItem);
                }
            }

            CDChar SetFriendChar = new CDChar();
            SetFriendChar.SetByDB(userProfile, dicEquipedDressroomItems);
            if (SetFriendChar == null)
            {
                return;
            }

            // The display type is set before InitCustomObject receives the built character.
            ObjectHandler.DisplayType = RsObjectHandler.eDisplay.CustomCharWithID;
            ObjectHandler.InitCustomObject(SetFriendChar);
        }
    }

    /// <summary>
    /// Same as the overload above, but the character is built from an RsDBChar.
    /// </summary>
    public static void SetFriendChar(RsObjectHandler ObjectHandler, RsDBChar dbChar)
    {
        if (ObjectHandler != null)
        {

            CDChar SetFriendChar = new CDChar();
            SetFriendChar.SetByDB(dbChar);
            if (SetFriendChar == null)
            {
                return;
            }

            ObjectHandler.DisplayType = RsObjectHandler.eDisplay.CustomCharWithID;
            ObjectHandler.InitCustomObject(SetFriendChar);
        }
    }

    /// <summary>
    /// True if either side has blocked the other. Valrinor uses its own block lists; other network
    /// kinds use the general friend lists.
    /// </summary>
    public static bool IsBlockOrBlocker(string playerID)
    {
        if (RsNetwork.Kind == eRsNetworkKind.Valrinor)
        {
            if (CDFriend.Get.IsBlockValrinorFriend(playerID) || CDFriend.Get.IsBlockerValrinorFriend(playerID))
            {
                return true;
            }
        }
        else
        {
            if (CDFriend.Get.IsBlockFriend(playerID) || CDFriend.Get.IsBlockMeFriend(playerID))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Shows the user's own profile image: the loader when ProfileUrl is set, and the default
    /// sprite when it is null or empty. Unlike SetProfileImage, the URL is not prefixed with the
    /// domain.
    /// </summary>
    public static void SetProfileImageMyData(string ProfileUrl, RsUIUrlImageLoader UrlLoader, UISprite DefaultProfileSprite, bool IsDomain = true, bool IsthumbnailImage = true, bool IsWaitIsNull = true)
    {
        SetActive(UrlLoader, !string.IsNullOrEmpty(ProfileUrl));
        SetActive(DefaultProfileSprite, string.IsNullOrEmpty(ProfileUrl));

        if (!string.IsNullOrEmpty(ProfileUrl))
        {
            if (IsthumbnailImage)
            {
                string exten = System.IO.Path.GetExtension(ProfileUrl);
                // Inserts "_thumb" before the extension, so "p/a.png" becomes "p/a_thumb.png";
                // Replace acts on every occurrence of the extension text in the URL.
                if (!string.IsNullOrEmpty(exten)) ProfileUrl = ProfileUrl.Replace(exten, "_thumb" + exten);
            }

            if (UrlLoader != null)
            {
                UrlLoader.SetProfileImage(ProfileUrl, IsWaitIsNull, null);
            }
        }
    }

    /// <summary>
    /// URLs starting with "http", https included, are returned as they are. Others get RsAWSMgr's
    /// domain in front when IsDomain is true, so "/img/a.png" becomes domain + "/img/a.png". Null
    /// or empty gives an empty string.
    /// </summary>
    public static string GetProfileImageUrl(string ProfileUrl, bool IsDomain = true)
    {
        if (string.IsNullOrEmpty(ProfileUrl))
        {
            return string.Empty;
        }

        string TempImageUrl = string.Empty;
        // Substring(0, 4) needs at least four characters; a shorter non-empty string throws
        // ArgumentOutOfRangeException.
        if (ProfileUrl.Substring(0, 4) == "http")
        {
            TempImageUrl = ProfileUrl;
        }
        else
        {
            TempImageUrl = IsDomain ? string.Format("{0}{1}", RsAWSMgr.Get.Domain, ProfileUrl) : ProfileUrl;
        }

        return TempImageUrl;
    }

    /// <summary>
    /// 프로필 URL로 프로필 이미지 설정
    /// </summary>
    /// <param name="ProfileUrl">프로필 Url</param>
    /// <param name="UrlLoader">이미지 로드 스크립트</param>
    /// <param name="DefaultProfileSprite">기본 프로필 이미지</param>    
    /// <param name="IsthumbnailImage">썸네일 여부</param>
    /// <param name="IsDomain">도메인 여부(아이템,음식)</param>
    public static void SetProfileImage(string ProfileUrl, RsUIUrlImageLoader UrlLoader, UISprite DefaultProfileSprite = null, bool IsthumbnailImage = true, bool IsDomain = true, RsUIUrlImageLoader._OnLoadFinish onFinish = null, bool IsWaitIsNull = true)
    {
        // The default sprite follows the URL only when the loader exists and has profile downloads
        // on; otherwise it is always shown.
        if (null != UrlLoader && UrlLoader.isDownloadProfileImageOn)
        {
            SetActive(DefaultProfileSprite, string.IsNullOrEmpty(ProfileUrl));
        }
        else
        {
            SetActive(DefaultProfileSprite, true);
        }

        // The thumbnail name is made before the domain is added, so the extension search never
        // runs over the domain text.
        if (!string.IsNullOrEmpty(ProfileUrl))
        {
            if (IsthumbnailImage)
            {
                string exten = System.IO.Path.GetExtension(ProfileUrl);
                if (!string.IsNullOrEmpty(exten)) ProfileUrl = ProfileUrl.Replace(exten, "_thumb" + exten);
            }


            string tempImageUrl = GetProfileImageUrl(ProfileUrl, IsDomain);

            if (UrlLoader != null)
            {
                UrlLoader.SetProfileImage(tempImageUrl, IsWaitIsNull, onFinish);
            }
        }
        else
        {
            // Empty URL: the loader is cleared with null and onFinish, then its texture is hidden
            // and its default group shown.
            if (UrlLoader != null)
            {
                if (UrlLoader != null)
                {
                    UrlLoader.SetProfileImage(null, IsWaitIsNull, onFinish);
                }

                SetActive(UrlLoader.m_UITexture, !string.IsNullOrEmpty(ProfileUrl));
                SetActive(UrlLoader.m_DefaultDrawGroup, string.IsNullOrEmpty(ProfileUrl));
            }
        }
    }

    /// <summary>
    /// Puts the domain in front of the field image URL in every case, so a null or empty URL sends
    /// the bare domain to the loader. reSize is passed through.
    /// </summary>
    public static void SetTimelineFieldImage(string FieldImageUrl, RsUIUrlImageLoader UrlLoader, UISprite DefaultProfileSprite = null, bool IsthumbnailImage = true, bool reSize = false)
    {
        SetActive(DefaultProfileSprite, string.IsNullOrEmpty(FieldImageUrl));

        if (!string.IsNullOrEmpty(FieldImageUrl) && IsthumbnailImage)
        {
            string exten = System.IO.Path.GetExtension(FieldImageUrl);
            if (!string.IsNullOrEmpty(exten)) FieldImageUrl = FieldImageUrl.Replace(exten, "_thumb" + exten);
        }

        string TempImageUrl = string.Format("{0}{1}", RsAWSMgr.Get.Domain, FieldImageUrl ?? string.Empty);

        if (UrlLoader != null)
        {
            UrlLoader.SetTimelineFieldImage(TempImageUrl, reSize);
        }
    }

    /// <summary>
    /// 친구정보 데이터로 프로필 이미지 설정
    /// </summary>
    /// <param name="friendInfo">친구정보(로컬, 미니홈피)</param>
    /// <param name="UrlLoader">이미지 로드 스크립트</param>
    /// <param name="DefaultProfileSprite">기본 프로필 이미지</param>
    /// <param name="NpcProfileSprite">NPC 프로필 이미지</param>
    public static void SetProfileImage(RsFriendInfo friendInfo, RsUIUrlImageLoader UrlLoader, UISprite DefaultProfileSprite, UISprite NpcProfileSprite = null, bool IsWaitIsNull = true)
    {
        // NPC friends use the NPC sprite only when one is passed; otherwise they are handled like
        // players, with the loader for a non-empty main profile URL and the default sprite for an
        // empty one. The URL reaches the loader as it is, with no thumbnail or domain change.
        if (friendInfo == null)
        {
            return;
        }

        if (NpcProfileSprite != null && friendInfo.IsNpc)
        {
            SetActive(UrlLoader, false);
            SetActive(DefaultProfileSprite, false);
            SetActive(NpcProfileSprite, true);
        }
        else
        {
            SetActive(UrlLoader, !string.IsNullOrEmpty(friendInfo.GetMainProfileUrl()));
            SetActive(DefaultProfileSprite, string.IsNullOrEmpty(friendInfo.GetMainProfileUrl()));
            SetActive(NpcProfileSprite, false);

            if (!string.IsNullOrEmpty(friendInfo.GetMainProfileUrl()) && (UrlLoader != null))
            {
                UrlLoader.SetProfileImage(friendInfo.GetMainProfileUrl(), IsWaitIsNull, null);
            }
        }
    }

    /// <summary>
    /// UIWidget 컬러 변경
    /// </summary>
    /// <param name="widget">UIWidget</param>
    /// <param name="color">Color</param>
    public static void SetWidgetColor(UIWidget widget, Color color)
    {
        // Widgets with RsUISpriteColors take the colour as that component's second colour instead
        // of widget.color.
        if (widget != null)
        {
            var sc = widget.GetComponent<RsUISpriteColors>();
            if (sc != null)
            {
                sc.SetSecondColor(color);
            }
            else
            {
                widget.color = color;
            }
        }
    }

    /// <summary>
    /// UILabel 컬러 변경
    /// </summary>
    /// <param name="label">UILabel</param>
    /// <param name="color">Color</param>
    public static void SetLabelColor(UILabel label, Color color)
    {
        if (label != null)
        {
            label.color = color;
        }
    }

    /// <summary>
    /// The Idx-th custom colour of a colour list row; false (color left as it was) when the row is
    /// missing or has no custom colour at Idx.
    /// </summary>
    public static bool SetCustomColorByIdx(DBC_ColorListData dbcColorListData, int Idx, ref Color color)
    {
        // Both checks are needed: Idx must be below CustomColorsCnt, and each channel array may be
        // shorter than that count.
        if (dbcColorListData == null || Idx < 0 || Idx >= dbcColorListData.CustomColorsCnt)
        {
            return false;
        }
        if (Idx >= dbcColorListData.CustomColorsRListArray.Length || Idx >= dbcColorListData.CustomColorsGListArray.Length
            || Idx >= dbcColorListData.CustomColorsBListArray.Length || Idx >= dbcColorListData.CustomColorsAListArray.Length)
        {
            return false;
        }
        // Channels are 0..255, so 255 becomes 1.0.
        color = new Color(dbcColorListData.CustomColorsRListArray[Idx] / 255f, dbcColorListData.CustomColorsGListArray[Idx] / 255f,
                          dbcColorListData.CustomColorsBListArray[Idx] / 255f, dbcColorListData.CustomColorsAListArray[Idx] / 255f);
        return true;
    }

    /// <summary>
    /// Colour for a colour-list id. Id 0, an unknown id, or a custom row with empty channel arrays
    /// gives white. Rows with custom colours return the Idx-th custom colour; Idx is only checked
    /// against empty arrays, so it must be below each array's length. Rows without custom colours
    /// return their single RGBA, scaled from 0..255.
    /// </summary>
    public static UnityEngine.Color GetColorById(int ColorId, int Idx = 0)
    {
        if (ColorId == 0)
        {
            return Color.white;
        }

        var dbcColorListData = DBC_ColorListData.GetData(ColorId, true);
        if (dbcColorListData != null)
        {
            if (dbcColorListData.CustomColorsCnt > 0)
            {
                if (dbcColorListData.CustomColorsRListArray.Length > 0 && dbcColorListData.CustomColorsGListArray.Length > 0
                    && dbcColorListData.CustomColorsBListArray.Length > 0 && dbcColorListData.CustomColorsAListArray.Length > 0)
                {
                    return new Color(dbcColorListData.CustomColorsRListArray[Idx] / 255f, dbcColorListData.CustomColorsGListArray[Idx] / 255f, 
                                    dbcColorListData.CustomColorsBListArray[Idx] / 255f, dbcColorListData.CustomColorsAListArray[Idx] / 255f);
                }
            }
            else
            {
                return new Color(dbcColorListData.ColorR / 255f, dbcColorListData.ColorG / 255f, dbcColorListData.ColorB / 255f, dbcColorListData.ColorA / 255f);
            }
        }

        return Color.white;
    }

    /// <summary>
    /// Picks the colour-list row with custom colours for the custom colour display. Skin colour A's
    /// row wins over B's. Ids of 0, unknown rows and rows without custom colours are skipped, and
    /// null is passed when neither qualifies.
    /// </summary>
    public static void SetCustomColor(RsUICustomColorInfo CustomColorInfo, int SkinColorA, int SkinColorB)
    {
        if (CustomColorInfo != null)
        {
            DBC_ColorListData dbc_ColorListData = null;

            if (SkinColorA != 0)
            {
                DBC_ColorListData temp_dbc_ColorListData = DBC_ColorListData.GetData(SkinColorA, true);
                if (temp_dbc_ColorListData != null && temp_dbc_ColorListData.CustomColorsCnt > 0)
                {
                    dbc_ColorListData = temp_dbc_ColorListData;
                }
            }

            if (SkinColorB != 0)
            {
                DBC_ColorListData temp_dbc_ColorListData = DBC_ColorListData.GetData(SkinColorB, true);
                if (temp_dbc_ColorListData != null && temp_dbc_ColorListData.CustomColorsCnt > 0)
                {
                    if (dbc_ColorListData == null)
                    {
                        dbc_ColorListData = temp_dbc_ColorListData;
                    }
                }
            }


            CustomColorInfo.SetCustomColor(dbc_ColorListData);
        }
    }
    
    /// <summary>
    /// UIButton 활성/비활성 변경
    /// </summary>
    /// <param name="button">UIButton</param>
    /// <param name="enable">활성/비활성</param>
    public static void SetEnable(UIButton button, bool enable)
    {
        if (button != null)
        {
            button.isEnabled = enable;
        }
    }

    /// <summary>
    /// UILabel 컬러 변경
    /// </summary>
    /// <param name="label">UILabel</param>
    /// <param name="color">Color</param>
    public static void SetLabelEffectColor(UILabel label, Color color)
    {
        if (label != null)
        {
            label.effectColor = color;
        }
    }

    /// <summary>
    /// UILabel 텍스트변경
    /// </summary>
    /// <param name="label">UILabel</param>
    /// <param name="text">String</param>
    public static void SetLabelText(UILabel label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }

    /// <summary>
    /// 유저 설정 종료 시간을 남은 시간 문자열로 리턴
    /// </summary>
    /// <param name="EndData">유저 설정 종료 시간</param>
    /// <returns>남은 시간</returns>
    public static string GetRemainTime(System.DateTime EndData)
    {
        // Whole seconds left until EndData by the server clock, truncated toward zero. A past time
        // gives a negative count, which GetLabelTime prints as negative numbers.
        TimeSpan RemainTime = EndData - RsNetwork.CalculateServerUtcNow;
        int RemainSecond = (int)RemainTime.TotalSeconds;

        return GetLabelTime(RemainSecond);
    }

    /// <summary>
    /// 유저 설정 종료 시간이 남아 있는지 체크
    /// </summary>
    /// <param name="EndData">유저 설정 종료 시간</param>
    /// <returns>참/거짓</returns>
    public static bool IsRemainTime(System.DateTime EndData)
    {
        // True only when at least one whole second remains; 0.9 seconds truncate to 0 and give
        // false.
        TimeSpan RemainTime = EndData - RsNetwork.CalculateServerUtcNow;
        int RemainSecond = (int)RemainTime.TotalSeconds;

        return RemainSecond > 0 ? true : false;
    }

    /// <summary>
    /// 초를 Day/Hour/Min/Sec 형태의 문자열로 리턴 ex) 1일 2시간 3분 4초
    /// </summary>
    /// <param name="Seconds">소팅할 초단위 수치</param>
    /// <returns>소팅된 문자열</returns>
    public static string GetLabelTime(int Seconds, bool IsLineAlignment = false)
    {
        // Splits the count into days, hours, minutes and seconds: 93784 becomes 1 day, 2 hours, 3
        // minutes and 4 seconds. The formatting overload drops minutes and seconds when days are
        // present, so only the day and hour parts are shown.
        int DayValue = Seconds / 86400;
        Seconds %= 86400;

        int HourValue = Seconds / 3600;
        Seconds %= 3600;

        int MinuateValue = Seconds / 60;
        Seconds %= 60;

        return GetLabelTime(DayValue, HourValue, MinuateValue, Seconds, IsLineAlignment);
    }

    /// <summary>
    /// 초를 Day/Hour/Min/Sec 형태의 문자열로 리턴 ex) 1일 2시간 3분 4초
    /// </summary>
    /// <param name="Seconds">소팅할 초단위 수치</param>
    /// <returns>소팅된 문자열</returns>
    public static string GetLabelTimeToFloat(float Seconds, bool IsLineAlignment = false)
    {
        // Keeps the fraction on the seconds: 3725.5 becomes 1 hour, 2 minutes and 5.5 seconds, and
        // because hours are present the formatter drops the seconds.
        int IntegerSeconds = (int)Seconds;
        float DecimalPoint = Seconds - IntegerSeconds;

        int DayValue = IntegerSeconds / 86400;
        IntegerSeconds %= 86400;

        int HourValue = IntegerSeconds / 3600;
        IntegerSeconds %= 3600;

        int MinuateValue = IntegerSeconds / 60;
        IntegerSeconds %= 60;

        Seconds = IntegerSeconds + DecimalPoint;

        return GetLabelTime(DayValue, HourValue, MinuateValue, Seconds, IsLineAlignment);
    }

    public static string GetAgeText(DateTime birthday)
    {
        // Age in full years from the UTC date; a birthday later in the year than today's month and
        // day takes one off. A future birthday is clamped to 0. Born on month 6 day 15, with today
        // month 6 day 10, the age is one less than the difference in years.
        int age = RsTimeSystem.UtcNow.Year - birthday.Year;

        if (birthday.Month > RsTimeSystem.UtcNow.Month)
            --age;
        else if (birthday.Month == RsTimeSystem.UtcNow.Month)
        {
            if (birthday.Day > RsTimeSystem.UtcNow.Day)
                --age;
        }

        age = Math.Max(age, 0);

        return age.ToString();
    }

    /// <summary>
    /// Unit words are fetched from the string table on first use of GetLabelTime and kept for the
    /// rest of the run, so later changes to the table's text are not picked up.
    /// </summary>
    static string Time_DaysWord = null;
    static string Time_HoursWord = null;
    static string Time_MinutesWord = null;
    static string Time_SecondsWord = null;
    /// <summary>
    /// Buffer shared by every GetLabelTime call; each call empties it first, so calls must not
    /// overlap.
    /// </summary>
    static System.Text.StringBuilder Time_StringBuilder = new System.Text.StringBuilder();

    /// <summary>
    /// Builds text from at most two units: days drop minutes and seconds, and hours drop seconds.
    /// Parts are separated by spaces, or by new lines before minutes and seconds when
    /// IsLineAlignment is set. (0, 1, 2, 5) gives "1h 2m" with the table's words, and (0, 0, 2, 5)
    /// gives "2m 5s".
    /// </summary>
    public static string GetLabelTime(int Days, int Hours, int Minutes, float Seconds, bool IsLineAlignment = false)
    {
        if (Time_DaysWord == null)
            Time_DaysWord = RsString.Get(Ref_GameString.Time_Day);

        if (Time_HoursWord == null)
            Time_HoursWord = RsString.Get(Ref_GameString.Time_Hour);

        if (Time_MinutesWord == null)
            Time_MinutesWord = RsString.Get(Ref_GameString.Time_Minute);

        if (Time_SecondsWord == null)
            Time_SecondsWord = RsString.Get(Ref_GameString.Time_Second);

        // 1. 기존 StringBuilder 비우기
        Time_StringBuilder.Remove(0, Time_StringBuilder.Length);

        // 2. '일'을 추가
        if (Days != 0)
        {
            Time_StringBuilder.Append(Days.ToString());
            Time_StringBuilder.Append(Time_DaysWord);
            Minutes = 0;
            Seconds = 0;
        }

        // 3. '시'를 추가
        if (Hours != 0)
        {
            if (Time_StringBuilder.Length > 0)
            {
                Time_StringBuilder.Append(" ");
            }

            Time_StringBuilder.Append(Hours.ToString());
            Time_StringBuilder.Append(Time_HoursWord);
            Seconds = 0;
        }

        // 4. '분'을 추가
        if (Minutes != 0)
        {
            if (Time_StringBuilder.Length > 0)
            {
                if (IsLineAlignment)
                {
                    Time_StringBuilder.Append("\n");
                }
                else
                {
                    Time_StringBuilder.Append(" ");
                }
            }

            Time_StringBuilder.Append(Minutes.ToString());
            Time_StringBuilder.Append(Time_MinutesWord);
        }

        // 5. '초'를 추가
        if (Seconds != 0)
        {
            if (Time_StringBuilder.Length > 0)
            {
                if (IsLineAlignment)
                {
                    Time_StringBuilder.Append("\n");
                }
                else
                {
                    Time_StringBuilder.Append(" ");
                }
            }
            Time_StringBuilder.Append(Seconds.ToString());
            Time_StringBuilder.Append(Time_SecondsWord);
        }

        // Nothing was written only when every part was 0, so "0" and the seconds word are printed
        // instead of an empty string.
        if (Time_StringBuilder.Length == 0)
        {
            Time_StringBuilder.Append(Seconds.ToString());
            Time_StringBuilder.Append(Time_SecondsWord);
        }

        return Time_StringBuilder.ToString();
    }

    /// <summary>
    /// 작성 시간을 문자열 형태로 리턴
    /// </summary>
    /// <param name="WriteDate">ServerUtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds</param>
    /// <returns></returns>
    public static string GetTimelineWriteTime(long WriteDate)
    {
        // WriteDate is a millisecond timestamp, turned into UTC before the text is built.
        return GetTimelineWriteTime(RsUtil.UnixTimeStampToDateTime(WriteDate));
    }

    /// <summary>
    /// 작성 시간을 문자열 형태로 리턴
    /// </summary>
    /// <param name="WriteDate">작성 시간</param>
    /// <returns></returns>
    public static string GetTimelineWriteTime(System.DateTime WriteDate)
    {
        string strResult = string.Empty;

        // Elapsed time by the server clock, at least 1 second even for future times. Under a
        // minute, an hour and a day it prints seconds, whole minutes or whole hours ago, so 90
        // seconds gives 1 minute. From a day on it prints the date.
        TimeSpan RemainTime = RsNetwork.CalculateServerUtcNow - WriteDate;

        int RemainSecond = (int)RemainTime.TotalSeconds;
        if (RemainSecond < 1)
        {
            RemainSecond = 1;
        }

        if (RemainSecond < 60)
        {
            strResult = string.Format(RsString.Get(Ref_GameString.Time_Second_Ago), RemainSecond);
        }
        else if (RemainSecond < 3600)
        {
            strResult = string.Format(RsString.Get(Ref_GameString.Time_Minute_Ago), RemainSecond / 60);
        }
        else if (RemainSecond < 86400)
        {
            strResult = string.Format(RsString.Get(Ref_GameString.Time_Hour_Ago), RemainSecond / 3600);
        }
        else
        {
            // Older posts show the absolute date in device local time with the fixed culture from
            // GetTimeFormatLanguageCultureName. The localized year, month and day words go into
            // the custom format, and tt hh:mm gives a 12-hour time with the culture's AM/PM
            // designator. ToLocalTime treats an unspecified Kind as UTC.
            IFormatProvider culture = new System.Globalization.CultureInfo(GetTimeFormatLanguageCultureName(), true);
            string strDate = string.Format("yyyy{0} M{1} d{2} tt hh:mm", RsString.Get(Ref_GameString.Time_Year), RsString.Get(Ref_GameString.Time_Month), RsString.Get(Ref_GameString.Time_Day));
            strResult = WriteDate.ToLocalTime().ToString(strDate, culture);
        }

        return strResult;
    }

    /// <summary>
    /// 문자열 형태 시간 리턴 -- 로컬 시간 기준
    /// </summary>
    /// <param name="WriteDate"></param>
    /// <returns></returns>
    public static string GetTimeToString(System.DateTime WriteDate)
    {
        // Same date format as the older-post branch of GetTimelineWriteTime.
        IFormatProvider culture = new System.Globalization.CultureInfo(GetTimeFormatLanguageCultureName(), true);
        string strDate = string.Format("yyyy{0} M{1} d{2} tt hh:mm", RsString.Get(Ref_GameString.Time_Year), RsString.Get(Ref_GameString.Time_Month), RsString.Get(Ref_GameString.Time_Day));
        return WriteDate.ToLocalTime().ToString(strDate, culture);
    }
    /// <summary>
    /// Fixed culture name used by both date formatters.
    /// </summary>
    public static string GetTimeFormatLanguageCultureName()
    {
        return "zh-TW";
    }

    /// <summary>
    /// 해당 GameObject의 UILabel의 text 값 변경
    /// </summary>
    /// <param name="obj">UILabel을 달고 있는 GameObject</param>
    /// <param name="text">UILabel에 세팅될 text 문자열</param>
    public static void SetChildLabelText(GameObject obj, string text)
    {
        // 달려있는 UILabel을 가져온다.
        UILabel label = obj.GetComponentInChildren<UILabel>();

        // GetComponentInChildren checks obj first and then its active children; a missing label
        // leaves nothing changed, but a null obj throws.
        SetLabelText(label, text);
    }

    /// <summary>
    /// UITexture의 텍스쳐를 변경
    /// </summary>
    /// <param name="Texture">UITexture의 텍스쳐를 변경할 위젯</param>
    /// <param name="tex">바꿀 텍스쳐</param>
    public static void SetTexture(UITexture Texture, Texture tex)
    {
        if (Texture != null)
        {
            Texture.mainTexture = tex;
        }
    }

    /// <summary>
    /// UIToggle On/Off 설정
    /// </summary>
    /// <param name="toggle">On/Off 변경 토글</param>
    /// <param name="value">On이면 true, Off면 false</param>
    public static void SetToggle(UIToggle toggle, bool value)
    {
        if (toggle != null)
        {
            toggle.value = value;
        }
    }

    /// <summary>
    /// True when any given mode is anywhere in RsUIMode.Array, not only on top; passing no modes
    /// gives false.
    /// </summary>
    public static bool IsExistModeNow(params eRsUIMode[] Modes)
    {
        //보낸 Mode 중에 하나가 모드 Stack에 존재하면 true

        List<eRsUIMode> ModeList = Modes.ToList<eRsUIMode>();

        foreach (eRsUIMode stackmode in RsUIMode.Array)
        {
            for (int i = 0; i < ModeList.Count; i++)
            {
                eRsUIMode NewMode = ModeList[i];
                if (stackmode == NewMode)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Refreshes each open window that shows item data by walking every mode in RsUIMode.Array, so
    /// a mode listed twice refreshes twice. Slot counts are updated afterwards in every case, even
    /// when none of these modes is open.
    /// </summary>
    public static void UpdateUIByChange()
    {
        foreach (eRsUIMode mode in RsUIMode.Array)
        {
            switch (mode)
            {
                case eRsUIMode.Craft_Ready: { RsUIMode.WindowCraftingMake.UpdateCraftingMakeWindow(); break; }
                case eRsUIMode.Request: 
                    {
                        RsUIMode.WindowRequestMain.SetByUpdateList(false);
                        RsUIMode.WindowRequestInfo.UpdateUIByItemChange();
                    }
                    break; // 거래 의뢰
                case eRsUIMode.Upgrade_Ready: { RsUIMode.WindowItemUpgrade.UpdateUIByItemChange(); break; } // 공방 강화
                case eRsUIMode.Market: { RsUIMode.WindowMarketSearch.UpdateUIByItemChange(); break; } // 거래소
                case eRsUIMode.Market_Select: { RsUIMode.WindowMarketReady.UpdateUIByItemChange(); break; } // 거래소 판매
            }
        }

        // 인벤 슬롯 정보 업데이트
        RsGlobalUserMgr.Get.MyData.Inventory.UpdateSlotCountInfo();
    }

    /// <summary>
    /// DBC_CraftingData에서 GetItemIdArray[0]번째 DBC_ItemData 리턴
    /// </summary>
    /// <param name="dbcCraftingData"></param>
    /// <returns></returns>
    public static DBC_ItemData GetCraftingGetItemData(DBC_CraftingData dbcCraftingData)
    {
        // Looks up the first output item; an empty output array looks up id 0 instead. Null when
        // the row is missing.
        int GetItemId = 0;

        if (dbcCraftingData.GetItemIdArray.Length > 0)
        {
            GetItemId = dbcCraftingData.GetItemIdArray[0];
        }

        var dbItemData = DBC_ItemData.GetData(GetItemId, false);
        if (dbItemData == null)
        {
            return null;
        }

        return dbItemData;
    }

    /// <summary>
    /// 아이템 정보 설정
    /// </summary>
    /// <param name="ObjectHandler">아이템의 3D 타입이 맵 오브젝트일 경우</param>
    /// <param name="ItemSlotInfo">UI에 표시될 프리팹</param>
    /// <param name="dbcItemData">DBC_ItemData</param>
    public static void SetItemInfo(RsObjectHandler ObjectHandler, RsUIBaseItemSlotInfo ItemSlotInfo, DBC_ItemData dbcItemData)
    {
        // Needs a slot, an item row and a non-zero id. The slot is then filled, and the icon or 3D
        // object is set only when both a handler and the slot's icon sprite exist. The
        // IsShowItemIcon result is not used here.
        if (ItemSlotInfo != null && dbcItemData != null && dbcItemData.ItemId != 0)
        {
            ItemSlotInfo.SetItemSlot(dbcItemData);

            bool IsShowItemIcon;
            if (ObjectHandler != null && ItemSlotInfo.m_ItemIconSprite != null)
            {
                SetTk2dSprite(ObjectHandler, dbcItemData, ItemSlotInfo.m_ItemIconSprite, out IsShowItemIcon);
            }
        }
    }

    /// <summary>
    /// RsObjectHanlder정보를 이용해 tk2dSprite 변경
    /// </summary>
    /// <param name="ObjectHandler">ObjectHandler</param>
    /// <param name="dbcItemData">DBC_ItemData 에서 3D 리소스인지 알기 위해서</param>
    /// <param name="IconSprite">tk2dSprite</param>
    public static void SetTk2dSprite(RsObjectHandler ObjectHandler, DBC_ItemData dbcItemData, UISprite IconSprite, out bool IsShowItemIcon)
    {
        // With no handler or no item row, any shown object is despawned and the icon is reported
        // as shown, but IconSprite itself is not changed.
        if (null == ObjectHandler || dbcItemData == null)
        {
            if (ObjectHandler != null)
            {
                ObjectHandler.DespawnObject(false);
            }

            IsShowItemIcon = true;
            return;
        }

        // DBC_ItemData != null이 확인되어 dbcItemData가 null일 수 없다.
        if (dbcItemData.ItemType == Ref_ItemType.PLACEITEM &&
            (dbcItemData.PlaceType == Type_ItemPlaceType.DEFAULT || dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
        {
            // Placeable furniture and producers appear as a 3D field object inside the UI, so the
            // 2D icon is hidden.
            ObjectHandler.SpawnFieldObjectInUI(dbcItemData.ItemId, 0, ObjectHandler.TargetNGUIRectKind);

            IsShowItemIcon = false;
            SetActive(IconSprite, false);
        }
        else
        {
            // Any other item clears the handler's displayed ids and despawns before showing the
            // atlas icon named by IconId.
            ObjectHandler.DisplayFarmObjectID = 0;
            ObjectHandler.DisplayFieldObjectID = 0;
            ObjectHandler.DespawnObject(false);

            IsShowItemIcon = true;
            SetActive(IconSprite, true);
            RsUIAtlasManager.Get.SetSpriteInfo(IconSprite, dbcItemData.AtlasType, dbcItemData.IconId.ToString());
        }
    }

    /// <summary>
    /// 2D Sprite Colorable Set
    /// </summary>
    /// <param name="dbcItemData"></param>
    /// <param name="SkinColorBGLayerA"></param>
    /// <param name="SkinColorBGLayerB"></param>
    public static void SetIconSkinColorBGLayer(DBC_ItemData dbcItemData, UISprite SkinColorBGLayerA, UISprite SkinColorBGLayerB, int SkinColorIdA = 0, int SkinColorIdB = 0)
    {

        // Sets two tinted icon layers. Placeable furniture and producers start with both layers
        // hidden, but the steps below set each layer again, so the final state depends on the
        // colour ids and icon names. Ids of 0 fall back to the item's own skin colour ids.
        // dbcItemData must not be null.
        bool IsColorSpriteIconShow = false;

        if (dbcItemData.ItemType == Ref_ItemType.PLACEITEM &&
            (dbcItemData.PlaceType == Type_ItemPlaceType.DEFAULT || dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
        {
            IsColorSpriteIconShow = false;
        }
        else
        {
            IsColorSpriteIconShow = true;
        }

        SetActive(SkinColorBGLayerA, IsColorSpriteIconShow);
        SetActive(SkinColorBGLayerB, IsColorSpriteIconShow);

        if (SkinColorIdA == 0)
        {
            SkinColorIdA = dbcItemData.SkinColorAId;
        }

        if (SkinColorIdB == 0)
        {
            SkinColorIdB = dbcItemData.SkinColorBId;
        }

        Color SkinColorA = Color.white;
        Color SkinColorB = Color.white;

        // A colour potion whose A id has custom colours takes the first two custom colours for A
        // and B. Anything else takes each id's colour from GetColorById, which gives white for 0.
        bool IsSkinUseColorPotionCustomColor = IsCustomColorId(SkinColorIdA);
        if (IsSkinUseColorPotionCustomColor && dbcItemData.UseAloneType == Type_ItemUseAloneType.COLORPOTION)
        {
            var dbColor_ColorList = DBC_ColorListData.GetData(SkinColorIdA, false);
            SetCustomColorByIdx(dbColor_ColorList, 0, ref SkinColorA);
            SetCustomColorByIdx(dbColor_ColorList, 1, ref SkinColorB);
        }
        else
        {
            SkinColorA = GetColorById(SkinColorIdA);
            SkinColorB = GetColorById(SkinColorIdB);
        }

        // IconId_ColorA -> SkinColorAiD로 아틀라스 설정
        if (SkinColorIdA != 0 && dbcItemData.IconId_ColorA.Length != 0)
        {
            // Layer A is shown and tinted only when the A id is non-zero and the item has an A
            // icon name; otherwise it is hidden.
            SetActive(SkinColorBGLayerA, true);
            RsUIAtlasManager.Get.SetSpriteInfo(SkinColorBGLayerA, dbcItemData.AtlasType, dbcItemData.IconId_ColorA);
            SetWidgetColor(SkinColorBGLayerA, SkinColorA);
        }
        else
        {
            SetActive(SkinColorBGLayerA, false);
        }

        // IconId_ColorB -> SkinColorBiD로 아틀라스 설정
        if (IsSkinUseColorPotionCustomColor || SkinColorIdB != 0)
        {
            // Layer B also shows for a custom-colour A id even when the B id is 0, as long as the
            // item has a B icon name.
            if (dbcItemData.IconId_ColorB.Length != 0)
            {
                SetActive(SkinColorBGLayerB, true);
                RsUIAtlasManager.Get.SetSpriteInfo(SkinColorBGLayerB, dbcItemData.AtlasType, dbcItemData.IconId_ColorB);
                SetWidgetColor(SkinColorBGLayerB, SkinColorB);
            }
            else
            {
                SetActive(SkinColorBGLayerB, false);
            }
        }
        else
        {
            SetActive(SkinColorBGLayerB, false);
        }
    }

    /// <summary>
    /// The dye colour a colour list row stands for: a custom colour set (applyKind Custom with its
    /// CustomColorId) or a plain colour to compare against (applyKind Default). An unknown id
    /// leaves the values as they were.
    /// </summary>
    public static void GetColorListData(int colorID, ref Color compareColor, ref RsCharColorTable.eApplyKind applyKind, ref int customIndex)
    {
        // Ids of 0 or less, and unknown ids, leave all three ref values as the caller passed them.
        if (colorID <= 0)
        {
            return;
        }

        var dbColor_ColorList = DBC_ColorListData.GetData(colorID, false);
        if (dbColor_ColorList == null)
        {
            return;
        }

        if (dbColor_ColorList.CustomColorsCnt > 0)
        {
            applyKind = RsCharColorTable.eApplyKind.Custom;
            customIndex = dbColor_ColorList.CustomColorId;
        }
        else
        {
            applyKind = RsCharColorTable.eApplyKind.Default;
            compareColor = new Color(dbColor_ColorList.ColorR / 255f, dbColor_ColorList.ColorG / 255f, dbColor_ColorList.ColorB / 255f, dbColor_ColorList.ColorA / 255f);
        }
    }

    /// <summary>
    /// True when the colour-list row exists and has at least one custom colour; 0 or unknown ids
    /// give false.
    /// </summary>
    public static bool IsCustomColorId(int SkinColorId)
    {
        var dbColor_ColorList = DBC_ColorListData.GetData(SkinColorId, false);
        if (dbColor_ColorList != null && dbColor_ColorList.CustomColorsCnt > 0)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Works out the same colours as the widget overload without touching any widget. Caller-given
    /// ids replace the item's own only for clothes, and only when non-zero. IsShowA follows a
    /// non-zero A id, and IsShowB a custom A id or a non-zero B id; icon names are not checked. A
    /// null item leaves all refs unchanged.
    /// </summary>
    public static void SetIconSkinColorBGLayer(DBC_ItemData dbcItemData, int SkinColorAId, int SkinColorBId, ref bool IsShowA, ref bool IsShowB, ref Color SkinColorA, ref Color SkinColorB)
    {
        if (dbcItemData != null)
        {
            int SkinColorIdA = 0;
            if (dbcItemData.ItemType == Ref_ItemType.CLOTHITEM && SkinColorAId != 0)
            {
                SkinColorIdA = SkinColorAId;
            }
            else
            {
                SkinColorIdA = dbcItemData.SkinColorAId;
            }

            int SkinColorIdB = 0;
            if (dbcItemData.ItemType == Ref_ItemType.CLOTHITEM && SkinColorBId != 0)
            {
                SkinColorIdB = SkinColorBId;
            }
            else
            {
                SkinColorIdB = dbcItemData.SkinColorBId;
            }

            bool IsSkinUseColorPotionCustomColor = IsCustomColorId(SkinColorIdA);
            if (IsSkinUseColorPotionCustomColor && dbcItemData.UseAloneType == Type_ItemUseAloneType.COLORPOTION)
            {
                var dbColor_ColorList = DBC_ColorListData.GetData(SkinColorIdA, false);
                SetCustomColorByIdx(dbColor_ColorList, 0, ref SkinColorA);
                SetCustomColorByIdx(dbColor_ColorList, 1, ref SkinColorB);
            }
            else
            {
                SkinColorA = GetColorById(SkinColorIdA);
                SkinColorB = GetColorById(SkinColorIdB);
            }

            if (SkinColorIdA != 0)
            {
                IsShowA = true;
            }
            else
            {
                IsShowA = false;
            }

            if (IsSkinUseColorPotionCustomColor || SkinColorIdB != 0)
            {
                IsShowB = true;
            }
            else
            {
                IsShowB = false;
            }
        }
    }


    /// <summary>
    /// RsObjectHandler를 이용해 Character 애니메이션 설정
    /// </summary>
    /// <param name="ObjectHandler">애니메이션을 설정할 캐릭터의 RsObjectHandler</param>
    public static void SetCharacterAnim(RsObjectHandler ObjectHandler, eRsCharKind CharKind, int CharId, string AnimName, string AttachedSkin = "")
    {
        // Builds a default look for the given character kind and id, then sets the start animation
        // with automatic play type; ObjectHandler must not be null.
        RsCharLookDefault Default = new RsCharLookDefault(CharKind, CharId);
        ObjectHandler.InitCustomObject(Default);

        // Anim Setting
        ObjectHandler.SettingStartAnimInfo(AnimName, AttachedSkin, RsSkelAnimControl.ePlayType.AutoSetting);
    }

    /// <summary>
    /// True when any allowed body type in the item row equals the current character's id, compared
    /// as integers.
    /// </summary>
    public static bool IsCanWearItem(DBC_ItemData dbcItemData)
    {
        if (dbcItemData == null)
        {
            return false;
        }

        foreach (Ref_CharData charType in dbcItemData.ReqBodyTypeArray)
        {
            if ((int)charType == RsGlobalUserMgr.Get.MyData.Char.Char_ID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// OpenType으로 보여줄 아이템 리스트 리턴
    /// </summary>
    /// <param name="OpenType">오픈 타입</param>
    /// <param name="LevelUp">DBC_UserLevelData ID</param>
    /// <param name="OpenContents">결과 리스트</param>
    public static void FindOpenContents(Ref_OpenType OpenType, ref List<ContentInfo> OpenContents, int LevelUp = 0, int ZoneID = 0)
    {
        // Fills OpenContents with what unlocks at one step. That means items, farm objects,
        // crafting results and zones that have an open condition of this OpenType whose value
        // equals ReqValue and whose full open conditions pass. The list is cleared first and
        // filled through AddOpenContest, which drops duplicates, then sorted by each entry's table
        // SortIndex.
        OpenContents.Clear();

        // ReqValue is LevelUp for user-level unlocks and ZoneID for zone unlocks; other open types
        // compare against -1.
        int ReqValue = -1;
        switch (OpenType)
        {
            case Ref_OpenType.USERLEVEL: ReqValue = LevelUp; break;

            case Ref_OpenType.ZONEOPEN: ReqValue = ZoneID; break;
        }

        // 유져 레벨 검색 유저 레벨이 다른 경우 안 보여줌
        if (OpenType == Ref_OpenType.USERLEVEL && RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel != ReqValue)
        {
            // User-level unlocks are listed only when LevelUp is the user's current level;
            // otherwise the list stays empty.
            return;
        }

        List<DBC_ItemData> arDBItems = DBC_ItemData.GetAll();
        if (arDBItems != null && arDBItems.Count > 0)
        {
            for (int i = 0; i < arDBItems.Count; ++i)
            {
                // Hidden rows, and test rows unless AllowTestData is set, are skipped. Each
                // DBC_OpenData row referenced must exist, because its OpenType is read directly.
                if (IsDBCShow(arDBItems[i].IsShow, arDBItems[i].IsTestData))
                {
                    for (int j = 0; j < arDBItems[i].OpenDataIdArray.Length; j++)
                    {
                        DBC_OpenData dbData = DBC_OpenData.GetData(arDBItems[i].OpenDataIdArray[j], true);
                        if (OpenType == dbData.OpenType && arDBItems[i].OpenValueArray[j] == ReqValue && ContextUtills.IsCheckOpenCondition(arDBItems[i].OpenDataIdArray, arDBItems[i].OpenValueArray))
                        {
                            AddOpenContest(Ref_OpenContentType.ITEM, arDBItems[i].ItemId, ref OpenContents);
                        }
                    }
                }
            }
        }

        //Farm Object
        List<DBC_FarmData> arDBFarmItems = DBC_FarmData.GetAll();
        if (arDBFarmItems != null && arDBFarmItems.Count > 0)
        {
            for (int i = 0; i < arDBFarmItems.Count; ++i)
            {
                if (IsDBCShow(arDBFarmItems[i].IsShow, arDBFarmItems[i].IsTestData))
                {
                    for (int j = 0; j < arDBFarmItems[i].OpenDataIdArray.Length; j++)
                    {
                        DBC_OpenData dbData = DBC_OpenData.GetData(arDBFarmItems[i].OpenDataIdArray[j], true);
                        if (OpenType == dbData.OpenType && arDBFarmItems[i].OpenValueArray[j] == ReqValue && ContextUtills.IsCheckOpenCondition(arDBFarmItems[i].OpenDataIdArray, arDBFarmItems[i].OpenValueArray))
                        {
                            AddOpenContest(Ref_OpenContentType.FARM, arDBFarmItems[i].FarmId, ref OpenContents);
                        }
                    }
                }
            }
        }

        //Crafting
        List<DBC_CraftingData> arDBCraftingItems = DBC_CraftingData.GetAll();
        if (arDBCraftingItems != null && arDBCraftingItems.Count > 0)
        {
            for (int i = 0; i < arDBCraftingItems.Count; ++i)
            {
                if (IsDBCShow(arDBCraftingItems[i].IsShow, arDBCraftingItems[i].IsTestData))
                {
                    // Crafting recipes outside their start and end dates are skipped; each output
                    // item of a matching recipe is added as a CRAFTING entry.
                    if (!IsAvailableByDateTime(arDBCraftingItems[i].StartDate, arDBCraftingItems[i].EndDate))
                    {
                        continue;
                    }

                    for (int j = 0; j < arDBCraftingItems[i].OpenDataIdArray.Length; j++)
                    {
                        DBC_OpenData dbData = DBC_OpenData.GetData(arDBCraftingItems[i].OpenDataIdArray[j], true);
                        if (OpenType == dbData.OpenType && arDBCraftingItems[i].OpenValueArray[j] == ReqValue && ContextUtills.IsCheckOpenCondition(arDBCraftingItems[i].OpenDataIdArray, arDBCraftingItems[i].OpenValueArray))
                        {
                            for (int k = 0; k < arDBCraftingItems[i].GetItemIdArray.Length; k++)
                            {
                                AddOpenContest(Ref_OpenContentType.CRAFTING, arDBCraftingItems[i].GetItemIdArray[k], ref OpenContents);
                            }

                        }
                    }
                }
            }
        }

        // zone
        List<DBC_ZoneList> zoneList = DBC_ZoneList.GetAll();
        // Zones are not filtered by IsDBCShow. A zone that opens here also removes the first entry
        // whose ID equals the zone's reward item id, whatever that entry's type.
        foreach (DBC_ZoneList i in zoneList)
        {
            for (int k = 0; k < i.OpenDataIdArray.Length; k++)
            {
                DBC_OpenData dbData = DBC_OpenData.GetData(i.OpenDataIdArray[k]);
                if (OpenType == dbData.OpenType && i.OpenValueArray[k] == ReqValue && ContextUtills.IsCheckOpenCondition(i.OpenDataIdArray, i.OpenValueArray))
                {
                    AddOpenContest(Ref_OpenContentType.ZONEOPEN, i.ZoneId, ref OpenContents);

                    // 구역 해금 보상 아이템은 리스트에서 제거
                    if (i.ItemId > 0)
                    {
                        for (int j = 0; j < OpenContents.Count; j++)
                        {
                            ContentInfo result = OpenContents[j];
                            if (result != null && result.ID == i.ItemId)
                            {
                                OpenContents.Remove(result);
                                break;
                            }
                        }
                    }
                }
            }
        }

        DBC_ItemData leftItemData = null;
        DBC_ItemData rightItemData = null;
        DBC_ZoneList leftZoneList = null;
        DBC_ZoneList rightZoneList = null;
        int LeftSortIndex = 0;
        int RightSortIndex = 0;
        // Sort keys come from the zone table for ZONEOPEN entries and from the item table for the
        // rest, with 0 for a missing row. List.Sort is not stable, so entries with equal SortIndex
        // can come out in any order.
        OpenContents.Sort(delegate (ContentInfo left, ContentInfo right)
        {
            if (left.Type == Ref_OpenContentType.ZONEOPEN)
            {
                leftZoneList = DBC_ZoneList.GetData(left.ID, true);
                LeftSortIndex = leftZoneList != null ? leftZoneList.SortIndex : 0;
            }
            else
            {
                leftItemData = DBC_ItemData.GetData(left.ID, true);
                LeftSortIndex = leftItemData != null ? leftItemData.SortIndex : 0;
            }

            if (right.Type == Ref_OpenContentType.ZONEOPEN)
            {
                rightZoneList = DBC_ZoneList.GetData(right.ID, true);
                RightSortIndex = rightZoneList != null ? rightZoneList.SortIndex : 0;
            }
            else
            {
                rightItemData = DBC_ItemData.GetData(right.ID, true);
                RightSortIndex = rightItemData != null ? rightItemData.SortIndex : 0;
            }

            return LeftSortIndex.CompareTo(RightSortIndex);
        });
    }

    /// <summary>
    /// 컨텐츠 리스트에 아이템 ID 추가
    /// </summary>
    /// <param name="Type">오픈 컨텐츠 타입</param>
    /// <param name="Id">아이템 ID</param>
    /// <param name="OpenContents">오픈되는 컨텐츠 리스트</param>
    private static void AddOpenContest(Ref_OpenContentType Type, int Id, ref List<ContentInfo> OpenContents)
    {
        // Adds an entry unless one already stands for the same thing. A farm resolves to its first
        // output item. An entry is a duplicate if its ID equals the new ID or that resolved item,
        // or if an existing farm entry resolves to the same item; farm 500 producing item 1200 is
        // skipped when item 1200 is already listed. IDs are compared whatever the entry type, and
        // the original ID is stored.
        int DBItemId = Id;

        if (Type == Ref_OpenContentType.FARM)
        {
            DBC_FarmData DBfarmData = DBC_FarmData.GetData(Id, true);
            if (DBfarmData != null && DBfarmData.GetItemIdArray.Length > 0)
            {
                DBItemId = DBfarmData.GetItemIdArray[0];
            }
        }

        for (int i = 0; i < OpenContents.Count; ++i)
        {
            ContentInfo openContents = OpenContents[i];
            if (openContents.ID == Id)
            {
                return;
            }
            if (openContents.ID == DBItemId)
            {
                return;
            }
            if (openContents.Type == Ref_OpenContentType.FARM)
            {
                DBC_FarmData dbcfarmData_Temp = DBC_FarmData.GetData(openContents.ID, true);
                if (dbcfarmData_Temp != null && dbcfarmData_Temp.GetItemIdArray.Length > 0)
                {
                    if (dbcfarmData_Temp.GetItemIdArray[0] == DBItemId)
                    {
                        return;
                    }
                }
                
            }
        }

        ContentInfo info = new ContentInfo();
        info.Type = Type;
        info.ID = Id;

        OpenContents.Add(info);
    }

    /// <summary>
    /// Sets the sprite name and, if asked, resizes the sprite to its pixel size; a null sprite does
    /// nothing.
    /// </summary>
    static public void SetSpriteName(UISprite sprite, string name, bool makePixelPerfect = false)
    {
        if (sprite != null)
        {
            sprite.spriteName = name;
            if (makePixelPerfect)
            {
                sprite.MakePixelPerfect();
            }
        }
    }

    static public void SetSpriteAmount(UISprite sprite, float fillamount)
    {
        if (sprite != null)
        {
            // Fill is clamped to 0..1, so 1.2 becomes 1.
            sprite.fillAmount = Mathf.Clamp01(fillamount);
        }
    }

    /// <summary>
    /// force writes fillAmountForce instead of fillAmount.
    /// </summary>
    static public void SetGaugeAmount(RsUIGauge gauge, float fillamount, bool force)
    {
        if (gauge != null)
        {
            if (!force)
            {
                gauge.fillAmount = fillamount;
            }
            else
            {
                gauge.fillAmountForce = fillamount;
            }
        }
    }

    /// <summary>
    /// Passes a start and goal amount to the gauge's UpdateAmount.
    /// </summary>
    static public void SetGaugeAmount(RsUIGauge gauge, float start, float goal)
    {
        if (gauge != null)
        {
            gauge.UpdateAmount(start, goal);
        }
    }

    /// <summary>
    /// Multiplies local scales from go upward and stops before the first object with a UIRoot, so
    /// the root's own scale is left out; without a UIRoot the product runs to the top. go at scale
    /// 2 under a parent at 0.5 under the UIRoot gives 1.
    /// </summary>
    static public Vector3 GetRelativeScaleUIRoot(GameObject go)
    {
        Vector3 WorldScale = Vector3.one;

        if (go == null) return WorldScale;

        Transform t = go.transform;
        while (t != null)
        {
            UIRoot uiRoot = t.gameObject.GetComponent<UIRoot>();
            if (uiRoot == null)
            {
                WorldScale.x *= t.localScale.x;
                WorldScale.y *= t.localScale.y;
                WorldScale.z *= t.localScale.z;
            }
            else
            {
                return WorldScale;
            }

            t = t.parent;
        }

        return WorldScale;
    }

    /// <summary>
    /// Leaves the first count children active and the rest inactive, then lays them out again; a
    /// count of 0 or less hides them all. The first pass activates every child, and the loop then
    /// turns off index count and above.
    /// </summary>
    static public void ReAlign(RsUIChildWidgetAlign align, int count)
    {
        if (align != null)
        {
            // 일단 다 켠다.
            SetActiveChilds(align.transform, true);

            // count만큼만 켜고, 그 이상은 끈다.
            for (int i = 0; i < align.transform.childCount; ++i)
            {
                Transform child = align.transform.GetChild(i);
                if (child == null)
                    continue;

                if (i < count)
                {
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }

            // 재정렬을 실시한다.
            align.ReAlign();
        }
    }

    /// <summary>
    /// With childAll, every UISprite under go is switched, inactive ones included; otherwise only
    /// go's own sprite. go must not be null.
    /// </summary>
    static public void SetGrayScale(GameObject go, bool grayScale, bool childAll = false)
    {
        if (childAll == false)
        {
            SetGrayScale(go.GetComponent<UISprite>(), grayScale);
        }
        else
        {
            UISprite[] childSprite = go.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < childSprite.Length; i++)
            {
                SetGrayScale(childSprite[i], grayScale);
            }
        }
    }

    /// <summary>
    /// Swaps between an atlas and its gray twin only when they point at each other. To go gray,
    /// grayAtlas.replacement must be the current atlas; to go back, the current atlas must be its
    /// replacement's grayAtlas. Without such a pair the atlas stays as it is.
    /// </summary>
    static public void SetGrayScale(UISprite sp, bool grayScale)
    {
        if (sp != null && sp.atlas != null)
        {
            if (grayScale)
            {
                if (sp.atlas.grayAtlas != null && sp.atlas.grayAtlas.replacement == sp.atlas)
                    sp.atlas = sp.atlas.grayAtlas;
            }
            else
            {
                if (sp.atlas.replacement != null && sp.atlas.replacement.grayAtlas == sp.atlas)
                    sp.atlas = sp.atlas.replacement;
            }
        }
    }

    static public bool IsGrayScale(GameObject go)
    {
        return IsGrayScale(go.GetComponent<UISprite>());
    }

    /// <summary>
    /// A sprite counts as gray when its atlas is the grayAtlas of the atlas it replaces, the same
    /// link SetGrayScale follows to turn gray off.
    /// </summary>
    static public bool IsGrayScale(UISprite sp)
    {
        if (sp != null)
        {
            if (sp.atlas != null)
            {
                if (sp.atlas.replacement != null && sp.atlas.replacement.grayAtlas == sp.atlas)
                    return true;

                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Shine version of SetGrayScale, with the same child and inactive rules.
    /// </summary>
    static public void SetShineAtlas(GameObject go, bool useShineAtlas, bool childAll = false)
    {
        if (childAll == false)
        {
            SetShineAtlas(go.GetComponent<UISprite>(), useShineAtlas);
        }
        else
        {
            UISprite[] childSprite = go.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < childSprite.Length; i++)
            {
                SetShineAtlas(childSprite[i], useShineAtlas);
            }
        }
    }

    /// <summary>
    /// Same two-way link test as SetGrayScale, through shineAtlas.
    /// </summary>
    static public void SetShineAtlas(UISprite sp, bool useShineAtlas)
    {
        if (sp != null && sp.atlas != null)
        {
            if (useShineAtlas)
            {
                if (sp.atlas.shineAtlas != null && sp.atlas.shineAtlas.replacement == sp.atlas)
                    sp.atlas = sp.atlas.shineAtlas;
            }
            else
            {
                if (sp.atlas.replacement != null && sp.atlas.replacement.shineAtlas == sp.atlas)
                    sp.atlas = sp.atlas.replacement;
            }
        }
    }

    static public bool IsShineAtlas(GameObject go)
    {
        return IsShineAtlas(go.GetComponent<UISprite>());
    }

    /// <summary>
    /// True when the sprite's atlas is the shineAtlas of its replacement.
    /// </summary>
    static public bool IsShineAtlas(UISprite sp)
    {
        if (sp != null)
        {
            if (sp.atlas != null)
            {
                if (sp.atlas.replacement != null && sp.atlas.replacement.shineAtlas == sp.atlas)
                    return true;

                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// 특정 문자로 셋팅되는 클래스로 바꿔서 문자열을 뽑아주는 툴
    /// </summary>
    /// <param name="ListData"></param>
    /// <returns></returns>
    public static string GetSplitStringByList<T>(List<T> ListData, char SplitWord = '|')
    {
        // Writes each value's ToString followed by the separator, after the last one too: [1, 2]
        // gives "1|2|". A null list gives an empty string, and a null element throws when ToString
        // is called.
        string strReturn = string.Empty;

        if (null != ListData)
        {
            for (int i = 0; i < ListData.Count; ++i)
            {
                T Value = ListData[i];
                strReturn += Value.ToString() + SplitWord;
            }
        }

        return strReturn;
    }

    /// <summary>
    /// 서버정보 or 문자형으로 된 서버정보를 특정 문자를 구분해서 리스트 값으로 담음.
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    public static List<string> GetSplitListByString(string result, char SplitWord = '|')
    {
        // Splits on SplitWord and keeps empty parts: "a|b|" gives "a", "b" and "", so a string
        // from GetSplitStringByList comes back with one extra empty entry. Null or empty input
        // gives an empty list.
        List<string> returnValue = new List<string>();

        if (null != result && result.Length > 0)
        {
            string[] SplitResult = result.Split(SplitWord);
            if (null != SplitResult)
            {
                returnValue = SplitResult.ToList<string>();
            }
        }

        return returnValue;
    }

    public static void BeginSample(string title)
    {
    }

    public static void EndSample()
    {
    }

    public static void BeginSample2(string title)
    {
    }

    public static void EndSample2()
    {
    }

    public static void BeginMemoryCheck(string title)
    {
    }

    public static void EndMemoryCheck(string title)
    {
    }

    public static Dictionary<string, MemoryInfo> tempMemoryInfoDic;

    /// <summary>
    /// Formats a byte count as bytes under 1024, as KB under 1024*1024 and as MB above that, with
    /// two decimals: 1536 gives "1.50 KB" and 3145728 gives "3.00 MB".
    /// </summary>
    public static string GetMemoryString(uint bytesSize)
    {
        if (bytesSize < 1024)
            return string.Format("{0} B", bytesSize);
        else if (bytesSize < (1024 * 1024))
            return string.Format("{0:F2} KB", (float)(bytesSize) / (1024));
        else
            return string.Format("{0:F2} MB", (float)(bytesSize) / (1024) / (1024));
    }

    /// <summary>
    /// Fixed false, so every check of it takes the non-editor path.
    /// </summary>
    public static bool IsEditorMode
    {
        get
        {
            return false;
        }
    }



    /// <summary>
    /// Sets the layer on obj and every descendant, inactive ones included, depth-first; a null obj
    /// does nothing.
    /// </summary>
    public static void SetLayerRecursively(GameObject obj, int newLayer)
    {
        if (null == obj)
        {
            return;
        }

        obj.layer = newLayer;

        Transform t = obj.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (null == child)
            {
                continue;
            }

            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    /// <summary>
    /// Same walk as SetLayerRecursively, for tags; Unity throws if the tag is not defined in the
    /// project's tag list.
    /// </summary>
    public static void SetTagRecursively(GameObject obj, string tag)
    {
        if (null == obj)
        {
            return;
        }

        obj.tag = tag;

        foreach (Transform child in obj.transform)
        {
            if (null == child)
            {
                continue;
            }

            SetTagRecursively(child.gameObject, tag);
        }
    }

    /// <summary>
    /// Turns a slowdown percentage into a time scale after clamping it to 0..100: 30 gives 0.7 and
    /// 100 gives 0.
    /// </summary>
    public static float SlowPercentToTimeScale(float slowPercent)
    {
        slowPercent = Mathf.Clamp(slowPercent, 0.0f, 100.0f);
        return 1.0f - (slowPercent / 100f);
    }

    /// <summary>
    /// Formats seconds as two-digit hh:mm:ss without wrapping at 24 hours: 3725 gives "01:02:05"
    /// and 90000 gives "25:00:00".
    /// </summary>
    public static System.String TimeToString(System.Int32 time)
    {
        System.Int32 hour;
        System.Int32 minute;
        System.Int32 second;
        hour = time / 3600;
        time -= hour * 3600;
        minute = time / 60;
        second = time - (minute * 60);
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
    }

    /// <summary>
    /// Folder for a file by platform: iOS uses persistentDataPath, Android the parent of
    /// persistentDataPath, and others the parent of dataPath. The path must contain a '/', because
    /// the parent is cut at the last one.
    /// </summary>
    public static string pathForDocumentsFile(string filename)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string path = Application.persistentDataPath;
            return Path.Combine(path, filename);
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            string path = Application.persistentDataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }


        string path1 = Application.dataPath;
        path1 = path1.Substring(0, path1.LastIndexOf('/'));
        return Path.Combine(path1, filename);

    }

    /// <summary>
    /// Path returned by the previous pathForDocuments call; empty until the first call.
    /// </summary>
    static string lastDocumentsPath = string.Empty;
    /// <summary>
    /// Returns temporaryCachePath on iOS and persistentDataPath elsewhere. If the result differs
    /// from the previous call's, the change is reported through Fabric_Exception; either way the
    /// new path is remembered and returned.
    /// </summary>
    public static string pathForDocuments()
    {
        string documentsPath = string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            documentsPath = Application.temporaryCachePath;
        }
        else
        {
            documentsPath = Application.persistentDataPath;
        }
        if (!string.IsNullOrEmpty(lastDocumentsPath) && !documentsPath.Equals(lastDocumentsPath))
        {
            RsUtil.Fabric_Exception(string.Format("RsUtil.pathForDocuments Error"), string.Format("RsUtil.pathForDocuments Path Changed [ last = {0}, current = {1} ]", lastDocumentsPath, documentsPath), 2);
        }
        lastDocumentsPath = documentsPath;
        return documentsPath;
    }


    /// <summary>
    /// Returns a new array one longer, with itemToAdd at the end. original is not changed and must
    /// not be null, and each call copies the whole array.
    /// </summary>
    public static T[] AddItemToArray<T>(this T[] original, T itemToAdd)
    {
        T[] result = new T[original.Length + 1];
        for (int i = 0; i < original.Length; i++)
        {
            result[i] = original[i];
        }

        result[result.Length - 1] = itemToAdd;

        return result;
    }

    /// <summary>
    /// Parses exactly 14 digits, year down to second, with the invariant culture, and throws
    /// FormatException on anything else. The result has unspecified Kind and no offset applied.
    /// </summary>
    public static System.DateTime stringToDateTime(string timeStr)
    {
        return DateTime.ParseExact(timeStr, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Slashes become dashes before parsing, so format must be written with dashes; the parsed time
    /// is then moved 8 hours back, the opposite of the kstSpan shift. Text that does not match
    /// throws FormatException.
    /// </summary>
    public static DateTime StringToDateTime(string timeStr, string format)
    {
        timeStr = timeStr.Replace("/", "-");
        return DateTime.ParseExact(timeStr, format, System.Globalization.CultureInfo.InvariantCulture) + new System.TimeSpan(-8, 0, 0);
    }

    /// <summary>
    /// Date window check for table rows. If either bound is null or empty, the row is always
    /// available. Otherwise both bounds must be "yyyy-MM-dd HH:mm:ss", are moved 8 hours back like
    /// StringToDateTime, and are compared with server UTC time. Malformed text throws
    /// FormatException.
    /// </summary>
    public static bool IsAvailableByDateTime(string startTime, string endTime)
    {
        if (!string.IsNullOrEmpty(startTime) && !string.IsNullOrEmpty(endTime))
        {
            DateTime beginTime = DateTime.ParseExact(startTime, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + new System.TimeSpan(-8, 0, 0);
            DateTime lastTime = DateTime.ParseExact(endTime, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + new System.TimeSpan(-8, 0, 0);
            return RsUtil.IsAvailableByDateTime(beginTime, lastTime);
        }
        return true;
    }

    /// <summary>
    /// Inclusive at both ends: exactly startTime or exactly endTime still counts as available.
    /// </summary>
    public static bool IsAvailableByDateTime(DateTime startTime, DateTime endTime)
    {
        if (startTime <= RsNetwork.CalculateServerUtcNow && RsNetwork.CalculateServerUtcNow <= endTime)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Id 0 or an unknown id gives false.
    /// </summary>
    public static bool IsRecipeItem(int ItemId)
    {
        if (ItemId != 0)
        {
            DBC_ItemData dbcItemData = DBC_ItemData.GetData(ItemId, true);
            if (dbcItemData != null)
            {
                return IsRecipeItem(dbcItemData);
            }
        }

        return false;
    }

    /// <summary>
    /// A recipe is a use item of default use type whose standalone use is RECIPE; the three checks
    /// after this one follow the same pattern for other standalone use kinds.
    /// </summary>
    public static bool IsRecipeItem(DBC_ItemData dbcItemData)
    {
        if (dbcItemData == null)
        {
            return false;
        }

        if (dbcItemData.ItemType == Ref_ItemType.USEITEM && dbcItemData.UseType == Type_ItemUseType.DEFAULT && dbcItemData.UseAloneType == Type_ItemUseAloneType.RECIPE)
        {
            return true;
        }

        return false;
    }

    public static bool IsAmpouleItem(DBC_ItemData dbcItemData)
    {
        if (dbcItemData == null)
        {
            return false;
        }

        if (dbcItemData.ItemType == Ref_ItemType.USEITEM && dbcItemData.UseType == Type_ItemUseType.DEFAULT && dbcItemData.UseAloneType == Type_ItemUseAloneType.AMPLEPOTION)
        {
            return true;
        }

        return false;
    }

    public static bool IsPerfumeItem(DBC_ItemData dbcItemData)
    {
        if (dbcItemData == null)
        {
            return false;
        }

        if (dbcItemData.ItemType == Ref_ItemType.USEITEM && dbcItemData.UseType == Type_ItemUseType.DEFAULT && dbcItemData.UseAloneType == Type_ItemUseAloneType.USETOME)
        {
            return true;
        }

        return false;
    }

    public static bool IsTreasureItem(DBC_ItemData dbcItemData)
    {
        if (dbcItemData == null)
        {
            return false;
        }

        if (dbcItemData.ItemType == Ref_ItemType.USEITEM && dbcItemData.UseType == Type_ItemUseType.DEFAULT && dbcItemData.UseAloneType == Type_ItemUseAloneType.BOXITEM)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 일일 초기화 시간이 넘었는지 안 넘었는지 체크해서 날짜를 리턴
    /// </summary>
    /// <returns></returns>
    public static DateTime GetNextDailyResetTime(eStandardTime standardTime = eStandardTime.Utc)
    {
        // Next daily reset at hour DAILY_RESET_TIME on the chosen clock: before that hour it is
        // today's reset, at or after it tomorrow's. With a reset hour of 4, 03:59 gives today at
        // 04:00 and 04:00 gives tomorrow at 04:00. Unknown standardTime values use UTC, and the
        // result has unspecified Kind.
        DateTime dailyResetTime = new DateTime();
        DateTime serverTime = new DateTime();

        switch (standardTime)
        {
            case eStandardTime.Utc:
            default:
                serverTime = RsNetwork.CalculateServerUtcNow;
                break;

            case eStandardTime.Kst:
                serverTime = RsNetwork.CalculateServerKstNow;
                break;
        }

        if (serverTime.Hour < RsServerConstants.Get.DAILY_RESET_TIME)
        {
            dailyResetTime = new DateTime(serverTime.Year, serverTime.Month, serverTime.Day,
                RsServerConstants.Get.DAILY_RESET_TIME, 0, 0);
        }
        else
        {
            dailyResetTime = new DateTime(serverTime.Year, serverTime.Month, serverTime.Day,
                RsServerConstants.Get.DAILY_RESET_TIME, 0, 0) + new TimeSpan(1, 0, 0, 0);
        }

        return dailyResetTime;
    }

    #region RsNetworkEtcData

    /// <summary>
    /// Saves a price under the GetCurrentPriceKey prefix plus the item id, so "csp" and 1001 give
    /// "csp1001"; types without a prefix use the bare id.
    /// </summary>
    public static void SaveEtcCurrentPrice(eEtcDataType etcDataType, int ItemId, int Price)
    {
        RsNetworkEtcData.Get.RequestSetEtcData(etcDataType, string.Format("{0}{1}", GetCurrentPriceKey(etcDataType), ItemId), Price.ToString(), null);
    }

    /// <summary>
    /// Reads the price saved by SaveEtcCurrentPrice; 0 when it is not loaded or not an integer.
    /// </summary>
    public static int GetEtcCurrentPrice(eEtcDataType etcDataType, int ItemId)
    {
        string result = string.Empty;

        if (RsNetworkEtcData.Get.TryGetLoadedEtcData(etcDataType, string.Format("{0}{1}", GetCurrentPriceKey(etcDataType), ItemId), out result))
        {
            int ResultPrivce = 0;

            if (int.TryParse(result, out ResultPrivce))
            {
                return ResultPrivce;
            }
        }

        return 0;
    }

    /// <summary>
    /// Where Price lies between Min and Max, as 0..1: Min 100, Max 300 and Price 150 give 0.25.
    /// Prices at or outside the bounds return 0 or 1 first, so Min equal to Max never divides by
    /// zero.
    /// </summary>
    public static float GetPriceSliderValueByPrice(int Price, int Min, int Max)
    {
        if (Price <= Min)
        {
            return 0f;
        }
        else if (Price >= Max)
        {
            return 1f;
        }
        else
        {
            return (Price - Min) / (float)(Max - Min);
        }
    }

    /// <summary>
    /// Key prefix for each etc-data type; only market and request keywords have one.
    /// </summary>
    public static string GetCurrentPriceKey(eEtcDataType etcDataType)
    {
        switch (etcDataType)
        {
            case eEtcDataType.MarketKeyword:     return "csp";
            case eEtcDataType.RequestKeyword:    return "crp";
            default:
                return string.Empty;
        }
    }

    #endregion RsNetworkEtcData


    /// <summary>
    /// Builds an opaque colour from 0..255 channels: 255, 128, 0 gives (1, about 0.502, 0, 1).
    /// </summary>
    public static Color CreateColor(float r,float g,float b)
    {
        return new Color(r / 255, g / 255, b / 255);
    }

    public static GameObject GetPrefab(string prefabPath)
    {
        return Resources.Load(prefabPath) as GameObject;
    }

    /// <summary>
    /// Loads from Resources only, never from bundles.
    /// </summary>
    public static GameObject PrefabToGameObject(string prefabPath, bool usePrefabUtility = false)
    {
        return PrefabToGameObject(Resources.Load(prefabPath) as GameObject, usePrefabUtility, prefabPath);
    }

    /// <summary>
    /// eBundleNameType.None loads from Resources; other types go through ResourcesLoad, which uses
    /// bundles when they are enabled.
    /// </summary>
    public static GameObject PrefabToGameObject(string prefabPath, eBundleNameType BundleNameType, bool usePrefabUtility = false)
    {
        if (BundleNameType == eBundleNameType.None)
        {
            return PrefabToGameObject(Resources.Load(prefabPath) as GameObject, usePrefabUtility, prefabPath);
        }

        return PrefabToGameObject(ResourcesLoad(prefabPath, BundleNameType) as GameObject, usePrefabUtility, prefabPath);
    }

    /// <summary>
    /// Instantiates a clone; a null prefab logs its path as an error and returns null.
    /// </summary>
    public static GameObject PrefabToGameObject(GameObject prefab, bool usePrefabUtility = false, string prefabPath = "")
    {
        if (null == prefab)
        {
            string error = string.Format("PrefabToGameObject:: prefab is null {0}", prefabPath);
            Debug.LogError(error);
            return null;
        }

        return UnityEngine.Object.Instantiate(prefab);
    }
    /// <summary>
    /// Unity defers the destruction to the end of the frame.
    /// </summary>
    public static void DestroyObject(GameObject obj)
    {
        UnityEngine.Object.DestroyObject(obj);
    }

    /// <summary>
    /// Resizes the sprite to its source size in the atlas. The sprite must have an atlas, and an
    /// unknown sprite name leaves the size unchanged.
    /// </summary>
    static public void SetOrignSizeSprite(UISprite sprite)
    {
        if (sprite != null)
        {
            UISpriteData data = sprite.atlas.GetSprite(sprite.spriteName);

            if (data != null)
            {
                sprite.width = data.width;
                sprite.height = data.height;
            }
        }
    }

    /// <summary>
    /// Starts an NGUI position tween through TweenPosition.Begin, then sets easing and play style
    /// on the returned tweener.
    /// </summary>
    static public UITweener BeginTweenPosition(GameObject go, float duration, Vector3 pos, UITweener.Method method = UITweener.Method.Linear, UITweener.Style style = UITweener.Style.Once)
    {
        UITweener t = TweenPosition.Begin(go, duration, pos);
        t.method = method;
        t.style = style;
        return t;
    }

    /// <summary>
    /// Scale version of BeginTweenPosition.
    /// </summary>
    static public UITweener BeginTweenScale(GameObject go, float duration, Vector3 scale, UITweener.Method method = UITweener.Method.Linear, UITweener.Style style = UITweener.Style.Once)
    {
        UITweener t = TweenScale.Begin(go, duration, scale);
        t.method = method;
        t.style = style;
        return t;
    }

    // 오브젝트 하위에 모든 머테리얼의 Render Que를 리셋한다.
    public static void RenderQueueReSet(GameObject ObjData)
    {
        if (ObjData != null)
        {
            // Covers ObjData itself and its children; GetComponentsInChildren leaves out inactive
            // objects.
            RsUIRenderQueueSetting[] _RenderQueueSetting = ObjData.GetComponentsInChildren<RsUIRenderQueueSetting>();
            if (_RenderQueueSetting != null)
            {
                foreach (RsUIRenderQueueSetting mesh in _RenderQueueSetting)
                {
                    mesh.RenderQueueReSet();
                }
            }
        }
    }
    /// <summary>
    /// Only the widget's own object is reset, not its children.
    /// </summary>
    public static void RenderQueueReSet(UIWidget widget)
    {
        if (widget != null)
        {
            RsUIRenderQueueSetting rsUIRenderQueueSetting = widget.GetComponent<RsUIRenderQueueSetting>();
            if (rsUIRenderQueueSetting != null)
                rsUIRenderQueueSetting.RenderQueueReSet();
        }
    }

    /// <summary>
    /// Clears list, then copies the array's non-null elements in order; a null array leaves list
    /// empty. list must not be null.
    /// </summary>
    public static void ArrayToList<T>(ref T[] array, ref List<T> list)
    {        
        list.Clear();

        if (array != null)
        {
            if (array.Length > 0)
            {
                for (int i = 0; i < array.Length; ++i)
                {
                    if (array[i] != null)
                    {
                        list.Add(array[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns null rather than an empty array when list is empty; otherwise a new copy.
    /// </summary>
    public static T[] ListToArray<T>(ref List<T> list)
    {        
        if (list.Count > 0)
        {
            return list.ToArray();
        }

        return null;
    }

    #region ResourcesLoad

    static public eRsPerformanceOption PerformanceOption = eRsPerformanceOption.FULL;
    static public string Max = "Max";

    /// <summary>
    /// File name without folders or extension: "Prefabs/Units/Hero.prefab" gives "Hero".
    /// </summary>
    public static string GetUnitPrefabName(string pathPrefab)
    {
        return System.IO.Path.GetFileNameWithoutExtension(pathPrefab);
    }

    /// <summary>
    /// Builds "Prefabs/" + folder + "/" + name, so ("Hero", "Units") gives "Prefabs/Units/Hero".
    /// </summary>
    public static string GetUnitResourcePath(string pathPrefab, string folderName)
    {
        string resPath = "Prefabs/";
        resPath += folderName;
        resPath += "/";
        resPath += pathPrefab;
        return resPath;
    }

    /// <summary>
    /// Hierarchy path from the root, such as "Root/Panel/Button", built by inserting each name at
    /// the front while walking up; uses the shared builder.
    /// </summary>
    public static string GetFullName(GameObject obj)
    {
        builder.Remove(0, builder.Length);

        for (Transform t = obj.transform; t != null; t = t.parent)
        {
            builder.Insert(0, t.name);

            if (t.parent != null)
            {
                builder.Insert(0, "/");
            }
        }

        return builder.ToString();
    }

    /// <summary>
    /// Scratch buffer shared by GetFullName, MergeStrings and RemoveCallstackLine. Each empties it
    /// at the start, so these calls must not overlap or run on other threads.
    /// </summary>
    private static StringBuilder builder = new StringBuilder();

    /// <summary>
    /// Joins strings with token, but a token is added only once the buffer is non-empty, so leading
    /// empty strings add no token: ("-", "", "a", "b") gives "a-b".
    /// </summary>
    public static string MergeStrings(string token, params string[] strParams)
    {
        builder.Remove(0, builder.Length);

        for (int i = 0; i < strParams.Length; i++)
        {
            if (builder.Length > 0)
            {
                builder.Append(token);
            }

            builder.Append(strParams[i]);
        }

        return builder.ToString();
    }

    /// <summary>
    /// Shader property ids are looked up once at class start-up, so material calls can pass ints
    /// instead of strings.
    /// </summary>
    static public int PropID_Mirror = Shader.PropertyToID("_Mirror");
    static public int PropID_WorldPos = Shader.PropertyToID("_WorldPos");

    static public int PropertyID_MainTex = Shader.PropertyToID("_MainTex");
    static public int PropertyID_MaskTex = Shader.PropertyToID("_MaskTex");
    static public bool UseOnlySharedMaterial = true;

    static public Vector3 UnUsedWorldPos = new Vector3(-10000, -10000, -10000);

    /// <summary>
    /// Materials of a renderer, skipping null slots. The shared path reads sharedMaterial and
    /// sharedMaterials, which other renderers may also use. The other path reads material and
    /// materials, which Unity turns into per-renderer copies that the caller then owns.
    /// </summary>
    static public List<Material> GetMaterials(Renderer tempRenderer, bool useOnlySharedMaterial = true)
    {
        List<Material> OutMaterials = new List<Material>();

        if (useOnlySharedMaterial)
        {
            if (tempRenderer.sharedMaterials != null)
            {
                OutMaterials.Add(tempRenderer.sharedMaterial);
            }

            if (tempRenderer.sharedMaterials != null)
            {
                for (int k = 0; k < tempRenderer.sharedMaterials.Length; ++k)
                {
                    if (tempRenderer.sharedMaterials[k] != null)
                    {
                        OutMaterials.Add(tempRenderer.sharedMaterials[k]);
                    }
                }
            }
        }
        else
        {
            if (tempRenderer.material != null)
            {
                OutMaterials.Add(tempRenderer.material);
            }

            if (tempRenderer.materials != null)
            {
                for (int k = 0; k < tempRenderer.materials.Length; ++k)
                {
                    if (tempRenderer.materials[k] != null)
                    {
                        OutMaterials.Add(tempRenderer.materials[k]);
                    }
                }
            }
        }


        return OutMaterials;
    }

    /// <summary>
    /// Horizontal distance only: the absolute difference of the world x positions; y and z are
    /// ignored.
    /// </summary>
    public static float GetDistanceBetweenGO_X(GameObject goA, GameObject goB)
    {
        Vector3 posA = goA.transform.position;
        Vector3 posB = goB.transform.position;
        float diff = posA.x - posB.x;
        return Mathf.Abs(diff);
    }

    /// <summary>
    /// Buffer for RsFmtString, created on first use.
    /// </summary>
    private static System.Text.StringBuilder s_RsString = null;

    /// <summary>
    /// string.Format through a reused buffer. A format that does not match its arguments throws
    /// FormatException, and calls must not overlap.
    /// </summary>
    public static string RsFmtString(string format, params object[] arg)
    {
        if (s_RsString == null)
            s_RsString = new System.Text.StringBuilder();

        s_RsString.Remove(0, s_RsString.Length);

        s_RsString.AppendFormat(format, arg);
        return s_RsString.ToString();
    }

    /// <summary>
    /// At runtime nothing is collapsed: it waits two frames and then only logs an error.
    /// </summary>
    public static IEnumerator CollapseWithDelay(GameObject go)
    {
        yield return null;
        yield return null;
        Debug.LogError("Editor Only Method - Collapse");
    }
    public static void Collapse(GameObject go, bool collapse)
    {
        Debug.LogError("Editor Only Method - Collapse");
    }

    /// <summary>
    /// Scratch colour reused by Int32ToColor; Color is a struct, so the returned copy is not
    /// affected by later calls.
    /// </summary>
    private static Color tempColor = new Color();

    /// <summary>
    /// Text colour for each item grade from fixed RGB triples; S and SS share one colour, and any
    /// other grade gives black.
    /// </summary>
    public static Color GetGradeTextColor(Type_ItemGradeType Grade)
    {
        switch (Grade)
        {
            case Type_ItemGradeType.S:
                return RsColor.IntToColor(116, 173, 237);
            case Type_ItemGradeType.SS:
                return RsColor.IntToColor(116, 173, 237);
            case Type_ItemGradeType.A:
                return RsColor.IntToColor(243, 113, 88);
            case Type_ItemGradeType.B:
                return RsColor.IntToColor(86, 195, 153);
            case Type_ItemGradeType.C:
                return RsColor.IntToColor(197, 153, 134);
            case Type_ItemGradeType.D:
                return RsColor.IntToColor(176, 255, 176);
            default:
                break;
        }

        return RsColor.black;
    }

    /// <summary>
    /// Scratch Color32 shared by Int32ToColor and ColorToInt32.
    /// </summary>
    private static Color32 tempColor32 = new Color32();
    /// <summary>
    /// Unpacks 0xAARRGGBB: alpha from the top byte, then red, green and blue, so 0x7F102030 gives
    /// alpha 127, red 16, green 32 and blue 48. Negative ints work too, because the masks pick the
    /// same bits.
    /// </summary>
    public static Color Int32ToColor(int intColor)
    {
        tempColor32.a = (byte)((intColor & 4278190080) >> 24);
        tempColor32.r = (byte)((intColor & 16711680) >> 16);
        tempColor32.g = (byte)((intColor & 65280) >> 8);
        tempColor32.b = (byte)((intColor & 255));
        tempColor = tempColor32;

        return tempColor;
    }

    /// <summary>
    /// Packs a colour as 0xAARRGGBB after Color32 rounds each channel to 0..255. An alpha of 128 or
    /// more makes the int negative, so opaque white gives -1. Int32ToColor reverses it.
    /// </summary>
    public static int ColorToInt32(Color color)
    {
        int result;
        tempColor32 = color;
        result = tempColor32.a << 24;
        result += tempColor32.r << 16;
        result += tempColor32.g << 8;
        result += tempColor32.b;

        return result;
    }

    /// <summary>
    /// UIRect에 DebugMode 셋팅
    /// </summary>
    /// <param name="gameObject">셋팅할 GameObject</param>
    /// <param name="debugMode">다것이 On/Off 전부 True/False</param>
    /// <param name="isRecursive">하위 GameObject까지 전부 적용할지 여부</param>
    public static void SetUIRectDebugMode(GameObject gameObject, bool debugMode, bool isRecursive = false)
    {
        // Recursive mode sets IsDebugMode on every active UIRect under gameObject, itself
        // included; otherwise only its own UIRect is set.
        if (isRecursive)
        {
            UIRect[] uiRect = gameObject.GetComponentsInChildren<UIRect>();
            for (int i = 0; i < uiRect.Length; ++i)
            {
                uiRect[i].IsDebugMode = debugMode;
            }
        }
        else
        {
            UIRect uiRect = gameObject.GetComponent<UIRect>();
            if (uiRect != null)
            {
                uiRect.IsDebugMode = debugMode;
            }
        }
    }

    /// <summary>
    /// MD5 of the bytes as lowercase hex, two digits per byte and 32 characters in all; a byte of
    /// 10 becomes "0a".
    /// </summary>
    public static string Md5Sum(byte[] bytes)
    {
        string hashString = string.Empty;

        using (var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider())
        {
            byte[] hash = md5.ComputeHash(bytes);

            for (int i = 0; i < hash.Length; ++i)
            {
                hashString += System.Convert.ToString(hash[i], 16).PadLeft(2, '0');
            }

            hashString = hashString.PadLeft(32, '0');

            md5.Clear();
        }

        return hashString;
    }

    /// <summary>
    /// 모든 에셋번들 인스턴스를 해제한다. 
    /// 이때 unloadAllLoadedObjects 멤버를 참조하여 false일때에는 로드된 에셋번들의 모든 인스턴스를 해제한다.
    /// </summary>
    /// <param name="unloadAllLoadedObjects"></param>
    public static void DestroyAllAssetBundle(bool unloadAllLoadedObjects)
    {
        // Does nothing unless asset bundles are enabled in the build info; every bundle helper
        // below has the same guard.
        if (RsLoadAsset.Instance.buildinfo.IsBundleLoad)
        {
            RsLoadAsset.Instance.DestroyAllAssetBundle(unloadAllLoadedObjects);
        }
    }

    public static void UnloadAllAssetBundle(bool unloadAllLoadedObjects)
    {
        if (RsLoadAsset.Instance.buildinfo.IsBundleLoad)
        {
            RsLoadAsset.Instance.UnloadAllAssetBundle(unloadAllLoadedObjects);
        }
    }

    /// <summary>
    /// 모든 에셋번들의 컨테이너에서 인스턴스를 제거한다. [ 모든 번들의 인스턴스를 명시적으로 파기해야 하는 시점에서 사용한다. ]
    /// </summary>
    /// <param name="assetBundleType"></param>
    /// <param name="unloadAllLoadedObjects"></param>
    public static void UnloadAssetBundle(eBundleNameType assetBundleType, bool unloadAllLoadedObjects = false)
    {
        // Turns the enum into its bundle name and unloads that bundle.
        UnloadAssetBundle(RsEnum.eBundleNameType_GetName(assetBundleType), unloadAllLoadedObjects);
    }

    public static void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects = false)
    {
        if (RsLoadAsset.Instance.buildinfo.IsBundleLoad)
        {
            RsLoadAsset.Instance.UnloadAssetBundle(assetBundleName);
        }
    }

    /// <summary>
    /// Loads every bundle whose name equals an eBundleNameType member name. It skips None, Shader,
    /// names starting with "raw_", and UI when useUIBundleUnLoad is set. EndAssetBundleAll unloads
    /// the same set, so giving both the same flag pairs them up.
    /// </summary>
    public static void BeginAssetBundleAll(bool useUIBundleUnLoad)
    {
        string[] bundleNames = System.Enum.GetNames(typeof(eBundleNameType));

        if (RsLoadAsset.Instance.buildinfo.IsBundleLoad)
        {
            for (int i = 0; i < bundleNames.Length; ++i)
            {
                if (!bundleNames[i].Equals("None") && !bundleNames[i].Equals("Shader") && !bundleNames[i].StartsWith("raw_"))
                {
                    if (useUIBundleUnLoad && bundleNames[i].Equals("UI"))
                    {
                        continue;
                    }

                    RsLoadAsset.Instance.LoadAssetBundle(bundleNames[i]);
                }
            }
        }
    }

    /// <summary>
    /// Mirror of BeginAssetBundleAll: same filter, but unloads.
    /// </summary>
    public static void EndAssetBundleAll(bool useUIBundleUnLoad)
    {
        string[] bundleNames = System.Enum.GetNames(typeof(eBundleNameType));

        if (RsLoadAsset.Instance.buildinfo.IsBundleLoad)
        {
            for (int i = 0; i < bundleNames.Length; ++i)
            {
                if (!bundleNames[i].Equals("None") && !bundleNames[i].Equals("Shader") && !bundleNames[i].StartsWith("raw_"))
                {
                    if (useUIBundleUnLoad && bundleNames[i].Equals("UI"))
                    {
                        continue;
                    }

                    RsLoadAsset.Instance.UnloadAssetBundle(bundleNames[i]);
                }
            }
        }
    }

    public static void BeginAssetBundle(string bundleName)
    {
        if (RsLoadAsset.Instance.buildinfo.IsBundleLoad)
        {
            RsLoadAsset.Instance.LoadAssetBundle(bundleName);
        }
    }

    public static void BeginAssetBundle(eBundleNameType BundleNameType)
    {
        BeginAssetBundle(RsEnum.eBundleNameType_GetName(BundleNameType));
    }

    public static void EndAssetBundle(string bundleName)
    {
        if (RsLoadAsset.Instance.buildinfo.IsBundleLoad)
        {
            RsLoadAsset.Instance.UnloadAssetBundle(bundleName);
        }
    }

    public static void EndAssetBundle(eBundleNameType BundleNameType)
    {
        EndAssetBundle(RsEnum.eBundleNameType_GetName(BundleNameType));
    }

    /// <summary>
    /// Asks the bundle loader to cache objname, using only its file name. Empty names return at
    /// once, any exception is swallowed, and nothing happens without bundles.
    /// </summary>
    public static void ResourcesCashing(string objname, eBundleNameType BundleNameType)
    {
        if (string.IsNullOrEmpty(objname))
        {
            return;
        }

        string BundleName = RsEnum.eBundleNameType_GetName(BundleNameType);
        objname = System.IO.Path.GetFileName(objname);

        try
        {
            if (RsLoadAsset.Instance.buildinfo.IsBundleLoad)
            {
                RsLoadAsset.Instance.GetAssetBundle(BundleName, objname, true);
            }
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// With bundles it loads by file name from bundleName; without them it loads objPath from
    /// Resources. Exceptions are swallowed and give null.
    /// </summary>
    public static UnityEngine.Object RawLoad(string objPath, string bundleName)
    {
        string objname = System.IO.Path.GetFileName(objPath);

        try
        {
            if (RsLoadAsset.Instance.buildinfo.IsBundleLoad)
            {
                UnityEngine.Object obj = RsLoadAsset.Instance.GetAssetBundle(bundleName, objname);
                return obj;
            }
            else
            {
                return Resources.Load(objPath);
            }
        }
        catch (System.Exception)
        {
        }

        return null;
    }

    public static bool isPlaying = true;

    /// <summary>
    /// 이 함수는 에셋번들 사용을 위해 기존의 Resources.Load 메서드를 대체하기 위함이다.
    /// 내부적으로 사용되는 에셋번들은 none평 없이 폴더 하위 계층을 추가하여 에셋번들화 되어 있다.
    /// </summary>
    /// <param name="objPath"></param>
    /// <param name="BundleNameType"></param>
    /// <param name="useObjPath"></param>
    /// <returns></returns>
    public static T ResourcesLoad<T>(string objPath, eBundleNameType BundleNameType, bool useObjPath = false, bool bUseCashing = false) where T : UnityEngine.Object
    {
        // Casts with as, so an asset of another type gives null.
        return ResourcesLoad(objPath, BundleNameType, useObjPath, bUseCashing) as T;
    }

    public static UnityEngine.Object ResourcesLoad(string objPath, eBundleNameType BundleNameType, bool useObjPath = false, bool bUseCashing = false)
    {
        string BundleName = RsEnum.eBundleNameType_GetName(BundleNameType);

        return ResourcesLoad(objPath, BundleName, useObjPath, bUseCashing);
    }

    /// <summary>
    /// With bundles the asset is fetched by file name only. Without them, objPath is loaded from
    /// Resources when useObjPath is set or the bundle name is "None". Otherwise the file name is
    /// looked up under the folder GetBundlePath gives, so folder P and "x/Popup" load "P/Popup". A
    /// null folder, a missing asset or an exception gives null.
    /// </summary>
    public static UnityEngine.Object ResourcesLoad(string objPath, string BundleName, bool useObjPath, bool bUseCashing = false)
    {
        string objname = System.IO.Path.GetFileName(objPath);

        try
        {
            if (RsLoadAsset.Instance.buildinfo.IsBundleLoad)
            {
                UnityEngine.Object obj = RsLoadAsset.Instance.GetAssetBundle(BundleName, objname, bUseCashing);
                return obj;
            }
            else
            {
                if (useObjPath || BundleName == eBundleNameType.None.ToString())
                {
                    return Resources.Load(objPath);
                }
                else
                {
                    string AssetPath = RsLoadAsset.Instance.buildinfo.GetBundlePath(BundleName);
                    if (AssetPath != null)
                    {
                        string FullPath = string.Format("{0}/{1}", AssetPath, objname);
                        return Resources.Load(FullPath);
                    }
                }
            }
        }
        catch (System.Exception)
        {
        }

        return null;
    }

    /// <summary>
    /// 특정 TypeName으로 지정되어 있는 에셋번들의 컨테이너의 모든 오브젝트를 참조할 수 있다.
    /// </summary>
    /// <param name="BundleNameType"></param>
    /// <returns></returns>
    public static UnityEngine.Object[] ResourcesLoadAll(eBundleNameType BundleNameType)
    {
        // All objects of a bundle; null without bundles or when loading throws.
        string BundleName = RsEnum.eBundleNameType_GetName(BundleNameType);

        try
        {
            if (RsLoadAsset.Instance.buildinfo.IsBundleLoad)
            {
                return RsLoadAsset.Instance.GetAllAssetBundles(BundleName);
            }
        }
        catch (System.Exception)
        {
        }

        return null;
    }

    /// <summary>
    /// The async helpers below need bundles; without them they return null.
    /// </summary>
    public static bool IsCanLoadAsync
    {
        get
        {
            return RsLoadAsset.Instance.buildinfo.IsBundleLoad;
        }
    }

    /// <summary>
    /// 에셋번들 로딩이 지원되며, 해당 에셋번들에 대해(Level, UI에 대해) 리퀘스트하여 yield return request 써준다.
    /// AssetBundleRequest request = RsUtil.RawLoadAsync(path, eBundleNameType.Level);
    /// public obj = request.asset;
    /// </summary>
    /// <param name="objPath"></param>
    /// <param name="bundleName"></param>
    /// <returns></returns>
    public static AssetBundleRequest RawLoadAsync(string objPath, string bundleName)
    {
        // Returns null when bundles are off or loading throws, so a caller must check it before
        // reading request.asset.
        string objname = Path.GetFileName(objPath);

        try
        {
            if (RsLoadAsset.Instance.buildinfo.IsBundleLoad)
            {
                return RsLoadAsset.Instance.GetAssetBundleAsync(bundleName, objname);
            }
        }
        catch (System.Exception)
        {
        }

        return null;
    }

    /// <summary>
    /// 에셋번들 로딩이 지원되며, 해당 에셋번들에 대해(Level, UI에 대해) yield return request 를 해주고 request.asset로 내부 오브젝트가 동적할당된다.
    /// </summary>
    /// <param name="objPath"></param>
    /// <param name="BundleNameType"></param>
    /// <returns></returns>
    public static AssetBundleRequest AssetbundleLoadAsync(string objPath, eBundleNameType BundleNameType)
    {
        // Same as RawLoadAsync, with the bundle given by the enum.
        string bundleName = RsEnum.eBundleNameType_GetName(BundleNameType);
        string objname = Path.GetFileName(objPath);

        try
        {
            if (RsLoadAsset.Instance.buildinfo.IsBundleLoad)
            {
                return RsLoadAsset.Instance.GetAssetBundleAsync(bundleName, objname);
            }
        }
        catch (System.Exception)
        {
        }

        return null;
    }

    /// <summary>
    /// 에셋번들 로딩이 지원되며, AssetbundleLoadAsyncAll를 사용하며, 반환된 request.allAssets에 하위 모든 오브젝트들이 등록되어 있다.
    /// </summary>
    /// <param name="BundleNameType"></param>
    /// <returns></returns>
    public static AssetBundleRequest AssetbundleLoadAsyncAll(eBundleNameType BundleNameType)
    {
        // Loads every asset of a bundle asynchronously; null under the same conditions as
        // RawLoadAsync.
        string bundleName = RsEnum.eBundleNameType_GetName(BundleNameType);

        try
        {
            if (RsLoadAsset.Instance.buildinfo.IsBundleLoad)
            {
                return RsLoadAsset.Instance.GetAssetBundleAsyncAll(bundleName);
            }
        }
        catch (System.Exception)
        {
        }

        return null;
    }

    #endregion ResourcesLoad

    /// <summary>
    /// Set true only around the parent assignment in SetParentTransform, false the rest of the
    /// time.
    /// </summary>
    public static bool IsParentChangeMode = false;

    /// <summary>
    /// Furniture (DEFAULT) comes from the furnitures bundle and producers (PRODUCETYPE) from
    /// FarmingObjs; other place types, or a null row, give None.
    /// </summary>
    public static eBundleNameType GetFieldObjectPrefabBundleNameType(DBC_ItemData dbcItemData)
    {
        if (dbcItemData != null)
        {
            if (dbcItemData.PlaceType == Type_ItemPlaceType.DEFAULT)
            {
                return eBundleNameType.furnitures;
            }
            else if (dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                return eBundleNameType.FarmingObjs;
            }
        }

        return eBundleNameType.None;
    }

    /// <summary>
    /// Producers of the ONETOMULTITYPE or USEITEMTYPE farm kinds use the farm row's ResId when one
    /// is passed; all other furniture and producers use the item's ResId. Other place types give an
    /// empty string.
    /// </summary>
    public static string GetFieldObjectPrefabName(DBC_ItemData dbcItemData, DBC_FarmData dbcFarmData = null)
    {
        if (dbcItemData != null)
        {
            if (dbcItemData.PlaceType == Type_ItemPlaceType.DEFAULT)
            {
                return dbcItemData.ResId;
            }
            else if (dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                if (dbcItemData.FarmType == Type_FarmType.ONETOMULTITYPE
                    || dbcItemData.FarmType == Type_FarmType.USEITEMTYPE)
                {
                    if (dbcFarmData != null)
                    {
                        return dbcFarmData.ResId;
                    }

                    return dbcItemData.ResId;
                }

                return dbcItemData.ResId;
            }
        }

        return string.Empty;
    }


    /// <summary>
    /// Formats a buff value by the row's format kind. TIME is shown as a duration, PERCENT and
    /// COUNT through the row's format string, and ITEMNAME as the item's name, empty if unknown.
    /// TIME100 counts hundredths of a second, so 12345 shows 2 minutes and about 3.45 seconds.
    /// Other kinds give the plain number, and dbValueFormat must not be null.
    /// </summary>
    public static string GetBuffValueFormat(DBC_ValueFormatType dbValueFormat, int Value)
    {
        switch (dbValueFormat.Value)
        {
            case (int)Ref_ValueFormatType.TIME:
                {
                    return GetLabelTime(Value);
                }
            case (int)Ref_ValueFormatType.PERCENT:
            case (int)Ref_ValueFormatType.COUNT:
                {
                    return string.Format(dbValueFormat.ValueFormat, Value.ToString());
                }
            case (int)Ref_ValueFormatType.ITEMNAME:
                {
                    DBC_ItemData dbcItemData = DBC_ItemData.GetData(Value, true);
                    if (dbcItemData != null)
                    {
                        return string.Format(dbValueFormat.ValueFormat, dbcItemData.Name);
                    }

                    return string.Empty;
                }
            case (int)Ref_ValueFormatType.TIME100:
                {
                    float Values = Value / 100.0f;
                    return GetLabelTimeToFloat(Values);
                }
        }

        return Value.ToString();
    }

    /// <summary>
    /// Decided by the first buff whose description row exists: true only if that buff is
    /// BONEEFFECT, and later buffs are not looked at.
    /// </summary>
    public static bool IsEffectBuffItem(DBC_ItemData dbcItemData)
    {
        if (dbcItemData != null)
        {
            for (int i = 0; i < dbcItemData.BuffDescArray.Length; ++i)
            {
                Ref_BuffDesc buffDesc = dbcItemData.BuffDescArray[i];

                DBC_BuffDesc dBCDesc = DBC_BuffDesc.GetData((int)buffDesc, true);
                if (dBCDesc != null)
                {
                    return dBCDesc.BuffType == Type_BuffType.BONEEFFECT;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Groups buff values by buff id, pairing BuffIDArray and BuffValueArray by index and skipping
    /// ids with no value: ids [5, 5, 7] with values [10, 20, 30] give 5: [10, 20] and 7: [30].
    /// </summary>
    public static Dictionary<Ref_BuffDesc, List<int>> GetItemBuffValues(DBC_ItemData dbcItemData)
    {
        Dictionary<Ref_BuffDesc, List<int>> ReturnBuffList = new Dictionary<Ref_BuffDesc, List<int>>();

        if (dbcItemData != null)
        {
            for (int i = 0; i < dbcItemData.BuffIDArray.Length; ++i)
            {
                if (i >= 0 && i < dbcItemData.BuffValueArray.Length)
                {
                    Ref_BuffDesc buffDesc = (Ref_BuffDesc)dbcItemData.BuffIDArray[i];
                    int BuffValue = dbcItemData.BuffValueArray[i];

                    if (ReturnBuffList.ContainsKey(buffDesc))
                    {
                        ReturnBuffList[buffDesc].Add(BuffValue);
                    }
                    else
                    {
                        List<int> tempList = new List<int>();
                        tempList.Add(BuffValue);
                        ReturnBuffList.Add(buffDesc, tempList);
                    }
                }
            }
        }

        return ReturnBuffList;
    }

    /// <summary>
    /// Merges an item's buffs into buffValueInfos in place. Each BuffDescArray entry takes the
    /// value at the same index of BuffDescValueArray, or 0 if that array is shorter. Buffs without
    /// a description row are skipped.
    /// </summary>
    public static void AddBuffValueInfo(ref List<BuffValueInfo> buffValueInfos, DBC_ItemData dbcItemData)
    {
        if (dbcItemData == null)
        {
            return;
        }

        for (int i = 0; i < dbcItemData.BuffDescArray.Length; i++)
        {
            Ref_BuffDesc buffDesc = dbcItemData.BuffDescArray[i];
            int BuffValue = 0;

            if (i >= 0 && i < dbcItemData.BuffDescValueArray.Length)
            {
                BuffValue = dbcItemData.BuffDescValueArray[i];
            }

            DBC_BuffDesc dbcBuffDesc = DBC_BuffDesc.GetData((int)buffDesc, true);
            if (dbcBuffDesc == null)
            {
                continue;
            }

            // Add/remove buffs keep one entry per distinct value, stored as ItemId and matched
            // through GetValue. Other buffs sum into one entry per buff, so two items each giving
            // +5 make a single entry with DefaultValue 10.
            if (dbcBuffDesc.IsAddRemoveType)
            {
                BuffValueInfo buffValueInfo = buffValueInfos.Find(delegate (BuffValueInfo temp)
                {
                    return temp.BuffDesc == buffDesc && temp.GetValue() == BuffValue;
                });

                if (buffValueInfo == null)
                {
                    buffValueInfo = new BuffValueInfo();
                    buffValueInfo.BuffDesc = buffDesc;
                    buffValueInfo.ItemId = BuffValue;
                    buffValueInfos.Add(buffValueInfo);
                }
            }
            else
            {
                BuffValueInfo buffValueInfo = buffValueInfos.Find(delegate (BuffValueInfo temp)
                {
                    return temp.BuffDesc == buffDesc;
                });

                if (buffValueInfo != null)
                {
                    buffValueInfo.DefaultValue += BuffValue;
                }
                else
                {
                    buffValueInfo = new BuffValueInfo();
                    buffValueInfo.BuffDesc = buffDesc;
                    buffValueInfo.DefaultValue += BuffValue;
                    buffValueInfos.Add(buffValueInfo);
                }
            }
        }
    }

    /// <summary>
    /// Pet version: angry pets add nothing. Only the preset in slot 0 counts, and only its two
    /// craft-count types, both mapped to BN_CRAFTCOUNTMAX with AddCraftCount as the value; other
    /// preset types return. Merging follows the item overload.
    /// </summary>
    public static void AddBuffValueInfo(ref List<BuffValueInfo> buffValueInfos, CDPet cdPet)
    {
        if (cdPet == null)
        {
            return;
        }

        if (cdPet.IsAngry)
        {
            return;
        }

        DBC_PetBuffPresetData dbcBuffPreset = DBC_PetBuffPresetData.GetData(cdPet.GetPetBuffPresetId(0));
        if (dbcBuffPreset != null)
        {
            Ref_BuffDesc buffDesc = Ref_BuffDesc.Max;
            int BuffValue = 0;
            switch ((Type_PetBuffType)dbcBuffPreset.PBPBuffType)
            {
                case Type_PetBuffType.CRAFTCOUNTMAX:
                case Type_PetBuffType.GETITEMANDCRAFT:
                    {
                        buffDesc = Ref_BuffDesc.BN_CRAFTCOUNTMAX;
                        BuffValue = dbcBuffPreset.AddCraftCount;
                    }
                    break;
                default:
                    return;
            }

            DBC_BuffDesc dbcBuffDesc = DBC_BuffDesc.GetData((int)buffDesc, true);
            if (dbcBuffDesc != null)
            {
                if (dbcBuffDesc.IsAddRemoveType)
                {
                    BuffValueInfo buffValueInfo = buffValueInfos.Find(delegate (BuffValueInfo temp)
                    {
                        return temp.BuffDesc == buffDesc && temp.GetValue() == BuffValue;
                    });

                    if (buffValueInfo == null)
                    {
                        buffValueInfo = new BuffValueInfo();
                        buffValueInfo.BuffDesc = buffDesc;
                        buffValueInfo.ItemId = BuffValue;
                        buffValueInfos.Add(buffValueInfo);
                    }
                }
                else
                {
                    BuffValueInfo buffValueInfo = buffValueInfos.Find(delegate (BuffValueInfo temp)
                    {
                        return temp.BuffDesc == buffDesc;
                    });

                    if (buffValueInfo != null)
                    {
                        buffValueInfo.DefaultValue += BuffValue;
                    }
                    else
                    {
                        buffValueInfo = new BuffValueInfo();
                        buffValueInfo.BuffDesc = buffDesc;
                        buffValueInfo.DefaultValue += BuffValue;
                        buffValueInfos.Add(buffValueInfo);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Longest duration plus start delay among all particle systems under obj, inactive ones
    /// included; 0 when there are none. Looping is not taken into account.
    /// </summary>
    public static float GetParticlesMaxDuration(GameObject obj)
    {
        ParticleSystem[] ParticlesArray = obj.GetComponentsInChildren<ParticleSystem>(true);

        float fMaxDuration = 0.0f;

        if (ParticlesArray != null)
        {
            for (int i = 0; i < ParticlesArray.Length; i++)
            {
                if (fMaxDuration < ParticlesArray[i].duration + ParticlesArray[i].startDelay)
                {
                    fMaxDuration = ParticlesArray[i].duration + ParticlesArray[i].startDelay;
                }
            }
        }

        return fMaxDuration;
    }


    /// <summary>
    /// Projects the object's world position through the main camera to viewport space, then out
    /// through the camera that renders the "UI" layer, and sets z to 0 to put it on the UI plane.
    /// Both cameras must exist; a null object gives the zero vector.
    /// </summary>
    public static Vector3 CalcWorldToNgui(GameObject gameObj)
    {
        Vector3 vResultPos = new Vector3();

        if (gameObj != null)
        {
            Camera MainCamera = CameraCtrl.instance.MainCamera;
            Camera NGuiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));

            vResultPos = NGuiCamera.ViewportToWorldPoint(MainCamera.WorldToViewportPoint(gameObj.transform.position));
            vResultPos.z = 0;
        }

        return vResultPos;
    }

    /// <summary>
    /// 월드좌표를 특정객체에 aim에 놓겠끔 ngui 좌표변환 해준다.
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static Vector3 CalcWorldToNgui(Vector3 pos)
    {
        // Same projection as the GameObject overload, for a raw world position.
        Vector3 vResultPos = new Vector3();

        Camera MainCamera = CameraCtrl.instance.MainCamera;
        Camera NGuiCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));

        vResultPos = NGuiCamera.ViewportToWorldPoint(MainCamera.WorldToViewportPoint(pos));
        vResultPos.z = 0;

        return vResultPos;
    }


    /// <summary>
    /// 타이틀ID로 타이틀 텍스트 가져오기
    /// </summary>
    /// <param name="titleID">타이틀ID</param>
    /// <returns>칭호 문구</returns>
    public static string GetTitle(int titleID)
    {
        // Ids of 0 or less, or ids without a row, give an empty title.
        if (titleID > 0)
        {
            DBC_AchieveInfoTable archieve = DBC_AchieveInfoTable.GetData(titleID);

            if (archieve != null)
            {
                return archieve.TitleName;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// 보상 타입별 아이콘 설정
    /// </summary>
    /// <param name="sprite">아이콘을 셋팅해줄 UISprite</param>
    /// <param name="rewardType">보상 타입(1: 돈/ 2: 보석/ 3: 호감도) // 현재 보상 타입은 G,B,H만 있다.</param>
    public static void SetRewardIcon(UISprite sprite, Ref_RewardType rewardType, bool IsSmallSize = false)
    {
        // The reward row must exist; IsSmallSize picks its small or large icon name.
        DBC_RewardType dbReward = DBC_RewardType.GetData((int)rewardType, true);
        RsUIAtlasManager.Get.SetSpriteInfo(sprite, dbReward.AtlasType, IsSmallSize == true ? dbReward.SmallIcon : dbReward.LargeIcon);
    }

    public static void TestSafeString()
    {
        string testString = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*()";

        SafeString safeString = new SafeString();

        safeString.Set(testString);

        string decodeString = safeString.Get();
    }

    /// <summary>
    /// 매개변수로 들어온 숫자의 해당 비트 상태를 확인하여 리턴한다.
    /// </summary>
    /// <param name="_mask">비트 연산을 체크 할 값</param>
    /// <param name="_flag">체크 포인트가 되는 값</param>
    /// <returns>있으면 true 없으면 false</returns>
    public static bool HasBitFlag(int _mask, int _flag)
    {
        // True only when every bit of _flag is set in _mask: mask 5 with flag 4 gives true, with
        // flag 6 false. A flag of 0 is always true.
        return ((_mask & _flag) == _flag);
    }

    /// <summary>
    /// Currency-giving item types map to their reward types, any other known item to ITEM, and an
    /// unknown id to NONE.
    /// </summary>
    public static Ref_RewardType GetRewardTypeByItemID(int itemId)
    {
        DBC_ItemData itemData = DBC_ItemData.GetData(itemId, true);
        if (itemData != null)
        {
            if (itemData.ItemType == Ref_ItemType.MONEYITEM  ||
                itemData.ItemType == Ref_ItemType.GETGOLDITEM)
            {
                return Ref_RewardType.GOLD;
            }
            else if (itemData.ItemType == Ref_ItemType.GETHEARTITEM)
            {
                return Ref_RewardType.HEART;
            }
            else if (itemData.ItemType == Ref_ItemType.GETCASHITEM)
            {
                return Ref_RewardType.CASH;
            }
            else if (itemData.ItemType == Ref_ItemType.GETGFITEM)
            {
                return Ref_RewardType.GOODFEELING;
            }

            return Ref_RewardType.ITEM;
        }
        else
        {
            return Ref_RewardType.NONE;
        }
    }

    /// <summary>
    /// 위치를 찾는다.
    /// </summary>
    /// <param name="cdField">CDField 데이터</param>
    /// <param name="placementObj">RsPlacementObject 오브젝트</param>
    /// <param name="isFirstSetting">처음 배치인지. 저장된 가구에 대해 이 함수를 호출할 경우에도 true</param>
    /// <returns></returns>
    public static TileCoord FindObjectPlacementTileCoord(CDField cdField, RsPlacementObject placementObj, bool isFirstSetting, ref bool IsFindNearCoord)
    {
        // Picks a tile for a placement object. For producers, or for an object placed before, it
        // first looks for the newest other copies of the same item and places next to them;
        // failing that, it searches near the area closest to the camera's tile. IsFindNearCoord
        // reports whether a neighbour search was used, and the final fallback path leaves it as
        // the caller set it. placementObj must not be null.
        DBC_ItemData tempDBCItemData = DBC_ItemData.GetData(placementObj.contextData.Item_ID);
        TileCoord resultCoord = new TileCoord();

        if (tempDBCItemData.FarmType != Type_FarmType.DEFAULT || isFirstSetting == false)
        {
            List<CDFieldObject> sameObjList = new List<CDFieldObject>();
            if (cdField.FieldObjectList != null && cdField.FieldObjectList.Count > 0)
            {
                for (int i = 0; i < cdField.FieldObjectList.Count; ++i)
                {
                    if (cdField.FieldObjectList[i].Item_ID == placementObj.contextData.Item_ID
                        && cdField.FieldObjectList[i].FieldObject_ClientKey != placementObj.contextData.FieldObject_ClientKey)
                    {
                        sameObjList.Add(cdField.FieldObjectList[i]);
                    }
                }
            }

            // A single other copy becomes the anchor. With several, they are sorted by placement
            // time, newest first, and the two newest are used to continue a row.
            if (sameObjList.Count > 0)
            {
                CDFieldObject firstFindFieldObj;
                CDFieldObject secondFindFieldObj;

                if (sameObjList.Count == 1)
                {
                    firstFindFieldObj = sameObjList[0];
                    secondFindFieldObj = null;
                    placementObj.GetLeftTileCoordinate();
                    placementObj.GetRightTileCoordinate();
                }
                else if (sameObjList.Count > 1)
                {
                    sameObjList.Sort(delegate (CDFieldObject left, CDFieldObject right)
                    {
                        return -left.PlacementClientTime.CompareTo(right.PlacementClientTime);
                    });

                    firstFindFieldObj = sameObjList[0];
                    secondFindFieldObj = sameObjList[1];
                }
                else
                {
                    firstFindFieldObj = null;
                    secondFindFieldObj = null;
                }

                if (firstFindFieldObj != null)
                {
                    TileCoord firstCoord;
                    bool isFirstCoordFilp = false;

                    // The live object's position and flip are preferred; if it is not spawned, the
                    // saved base tile and flip are used instead.
                    RsPlacementObject tempFirstObj = ObjectManager.instance.GetFurnitureByClientKey(firstFindFieldObj.FieldObject_ClientKey);
                    if (tempFirstObj != null)
                    {
                        firstCoord = tempFirstObj.MyCoord;
                        isFirstCoordFilp = tempFirstObj.IsFlip;

                        // An object being moved copies the anchor's flip, inverted when the anchor
                        // sits on a flipped parent object.
                        if (!isFirstSetting)
                        {
                            if (tempFirstObj.PutonParent != null && tempFirstObj.PutonParent.IsFlip)
                                placementObj.IsFlip = !isFirstCoordFilp;
                            else
                                placementObj.IsFlip = isFirstCoordFilp;
                        }

                        // An anchor stacked on another object sends the new one to that parent's
                        // tile. An anchor on a wall puts it one tile along the wall: y - 1 on a
                        // left wall, x - 1 on a right wall.
                        if (tempFirstObj.PutonParent != null)
                        {
                            IsFindNearCoord = false;
                            return tempFirstObj.PutonParent.MyCoord;
                        }
                        else if (tempFirstObj.AreaInfo.AreaKindIsWall)
                        {
                            IsFindNearCoord = false;

                            if (tempFirstObj.AreaInfo.WallKind == TileCoord.eWallKind.Left)
                            {
                                return new TileCoord(tempFirstObj.MyCoord.x, tempFirstObj.MyCoord.y - 1);
                            }
                            else if (tempFirstObj.AreaInfo.WallKind == TileCoord.eWallKind.Right)
                            {
                                return new TileCoord(tempFirstObj.MyCoord.x - 1, tempFirstObj.MyCoord.y);
                            }
                        }
                    }
                    else
                    {
                        firstCoord = new TileCoord(firstFindFieldObj.baseTileCoord_X, firstFindFieldObj.baseTileCoord_Y);
                        isFirstCoordFilp = firstFindFieldObj.isFlip;
                    }

                    TileCoord secondCoord;
                    bool isSecondCoordFlip = false;

                    IsFindNearCoord = true;

                    if (secondFindFieldObj != null)
                    {
                        RsPlacementObject tempSecondObj = ObjectManager.instance.GetFurnitureByClientKey(secondFindFieldObj.FieldObject_ClientKey);
                        if (tempSecondObj != null)
                        {
                            secondCoord = tempSecondObj.MyCoord;
                            isSecondCoordFlip = tempSecondObj.IsFlip;
                        }
                        else
                        {
                            secondCoord = new TileCoord(secondFindFieldObj.baseTileCoord_X, secondFindFieldObj.baseTileCoord_Y);
                            isSecondCoordFlip = secondFindFieldObj.isFlip;
                        }

                        // The second copy only counts when its flip matches, the first copy is
                        // live, and the second sits exactly one object size away along one axis.
                        // The row is then continued past the first copy: first at (10, 5), second
                        // at (10, 7) and size 2 by 2 give (10, 3), used if CheckFieldObjectMove
                        // accepts it.
                        if (isFirstCoordFilp != isSecondCoordFlip)
                        {
                            secondFindFieldObj = null;
                        }
                        else if (tempFirstObj == null)
                        {
                            secondFindFieldObj = null;
                        }
                        else
                        {
                            TileCoord firstDistance = tempFirstObj.GetFirstTileCoordinate().Sub(secondCoord);
                            TileCoord sizeDistance = tempFirstObj.GetLastTileCoordinate().Sub(tempFirstObj.GetFirstTileCoordinate());
                            sizeDistance.x += 1;
                            sizeDistance.y += 1;

                            if (((firstDistance.x == 0 && Mathf.Abs(firstDistance.y) == sizeDistance.y))
                                || (firstDistance.y == 0 && Mathf.Abs(firstDistance.x) == sizeDistance.x))
                            {
                                TileCoord gabCoord = firstCoord.Sub(secondCoord);
                                resultCoord.x = firstCoord.x + gabCoord.x;
                                resultCoord.y = firstCoord.y + gabCoord.y;

                                if (placementObj.CheckFieldObjectMove(resultCoord, false))
                                {
                                    return resultCoord;
                                }
                            }
                            else
                            {
                                secondFindFieldObj = null;
                            }
                        }
                    }

                    // Neighbour search around the first copy, one object size away, in the order
                    // up, left, right, down; the first tile CheckFieldObjectMove accepts wins.
                    if (firstFindFieldObj != null && tempFirstObj != null)
                    {
                        TileCoord sizeDistance = tempFirstObj.GetLastTileCoordinate().Sub(tempFirstObj.GetFirstTileCoordinate());
                        sizeDistance.x += 1;
                        sizeDistance.y += 1;

                        // 위
                        resultCoord.x = tempFirstObj.MyCoord.x;
                        resultCoord.y = tempFirstObj.MyCoord.y - sizeDistance.y;
                        if (placementObj.CheckFieldObjectMove(resultCoord, false))
                        {
                            return resultCoord;
                        }

                        // 왼쪽
                        resultCoord.x = tempFirstObj.MyCoord.x - sizeDistance.x;
                        resultCoord.y = tempFirstObj.MyCoord.y;
                        if (placementObj.CheckFieldObjectMove(resultCoord, false))
                        {
                            return resultCoord;
                        }

                        // 오른쪽
                        resultCoord.x = tempFirstObj.MyCoord.x;
                        resultCoord.y = tempFirstObj.MyCoord.y + sizeDistance.y;
                        if (placementObj.CheckFieldObjectMove(resultCoord, false))
                        {
                            return resultCoord;
                        }

                        // 아래쪽
                        resultCoord.x = tempFirstObj.MyCoord.x + sizeDistance.x;
                        resultCoord.y = tempFirstObj.MyCoord.y;
                        if (placementObj.CheckFieldObjectMove(resultCoord, false))
                        {
                            return resultCoord;
                        }

                        // No free neighbour: return the unchecked tile at (x - 1, y - 1) from the
                        // anchor and clear IsFindNearCoord.
                        IsFindNearCoord = false;

                        resultCoord.x = tempFirstObj.MyCoord.x - 1;
                        resultCoord.y = tempFirstObj.MyCoord.y - 1;
                        return resultCoord;
                    }
                }
            }
        }

        // Fallback starts from the tile under the camera. It moves to the centre of the nearest
        // area of the kind the item can go on, by squared tile distance, and asks for a free tile
        // near it; if none is found, the start tile itself is returned.
        TileCoord tempCoord = RsFieldTileMgr.Get.GetTileCoordByWorldPos(CameraCtrl.instance.m_tk2dCamera.transform.position, true);

        eRsFieldAreaKind areaKind = eRsFieldAreaKind.Floor;
        if (placementObj != null && placementObj.contextData != null && RsUtil.GetPlaceableAreaKind(placementObj.contextData.ItemData, ref areaKind))
        {
            var findFields = RsFieldTileMgr.Get.GetAreaList(false, areaKind);
            if (findFields.Count > 0)
            {
                findFields.Sort(delegate (RsFieldArea left, RsFieldArea right)
                {
                    int leftSqrMagnitude = left.Info.CenterCoord.SqrMagnitude(tempCoord);
                    int rightSqrMagnitude = right.Info.CenterCoord.SqrMagnitude(tempCoord);

                    return leftSqrMagnitude.CompareTo(rightSqrMagnitude);
                });

                tempCoord = findFields[0].Info.CenterCoord;
            }
        }

        if (placementObj.GetNearPlacementTileCoord(tempCoord, 70, ref resultCoord))
        {
        }
        else
        {
            resultCoord = tempCoord;
        }

        return resultCoord;
    }

    /// <summary>
    /// OpenBoxkUse에서 쓰기위해 RsFieldArea에서 검색할 타입을 리턴
    /// </summary>
    /// <param name="dbcItemData"></param>
    /// <param name="areaKind"></param>
    /// <returns></returns>
    public static bool GetPlaceableAreaKind(DBC_ItemData dbcItemData, ref eRsFieldAreaKind areaKind)
    {
        // Maps a placeable furniture or producer item to the field area kind it goes on, checked
        // in this order: wall items to Wall, carpets to Floor, then the IsFloor, IsBeach and
        // IsFishery flags, and RegionFloor for the rest. Other items give false and leave areaKind
        // unchanged.
        if (dbcItemData == null)
        {
            return false;
        }

        if (dbcItemData.ItemType == Ref_ItemType.PLACEITEM)
        {
            if (dbcItemData.PlaceType == Type_ItemPlaceType.DEFAULT || dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                if (dbcItemData.PlaceLocate == Type_ItemPlaceLocateType.WALLTYPE)
                {
                    areaKind = eRsFieldAreaKind.Wall;
                    return true;
                }
                else if (dbcItemData.FloorType == Type_ItemFloorType.CARPET)
                {
                    areaKind = eRsFieldAreaKind.Floor;
                    return true;
                }
                else
                {
                    if (dbcItemData.IsFloor)
                    {
                        areaKind = eRsFieldAreaKind.Floor;
                        return true;
                    }
                    else if (dbcItemData.IsBeach)
                    {
                        areaKind = eRsFieldAreaKind.BeachFloor;
                        return true;
                    }
                    else if (dbcItemData.IsFishery)
                    {
                        areaKind = eRsFieldAreaKind.Fishery;
                        return true;
                    }
                    else
                    {
                        areaKind = eRsFieldAreaKind.RegionFloor;
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 최근 방문일 기준으로 VisitHistoryEx 정렬
    /// </summary>
    /// <param name="VisitHistoryEx"></param>
    /// <returns></returns>
    public static List<UserVisitHistoryEx> SortUserVisitHistory(List<UserVisitHistoryEx> VisitHistoryEx)
    {
        // 방문기록 최신순 정렬
        VisitHistoryEx.Sort(delegate(UserVisitHistoryEx left, UserVisitHistoryEx right)
        {
            // Orders by visitTime in reverse, so the newest visit comes first; the list is sorted
            // in place and the same list is returned.
            if (left.visitTime > right.visitTime)
            {
                return -1;
            }
            else if (left.visitTime < right.visitTime)
            {
                return 1;
            }

            return 0;
        });

        return VisitHistoryEx;
    }

    /// <summary>
    /// 저장된 아바타 데이터 CDChar 형식으로 리턴
    /// </summary>
    /// <param name="GFAvt">GFSDK에서 리턴해주는 아바타 데이터</param>
    /// <returns>변환된 CDChar 데이터</returns>
    public static CDChar GetSavedAvatar(GameFeed_Avatar GFAvt)
    {
        // CDChar 생성
        BeginSample2("RsUtil.GetSavedAvatar");
        // Creates an empty CDChar and fills it from the avatar data.
        CDChar player = new CDChar();
        EndSample2();

        BeginSample2("RsUtil.GetSavedAvatar2");
        player.SetByDB(GFAvt);
        EndSample2();

        return player;
    }


    /// <summary>
    /// Opens the UI a shortcut points to. Request board, wardrobe, mailbox, NPC shop and market
    /// need a matching object placed in the home; without it, a message is shown and false
    /// returned. Every other path returns true, including link types with no case below, which open
    /// nothing.
    /// </summary>
    public static bool ShortCutUILink(Ref_UiLinkType UILink)
    {
        if (UILink == Ref_UiLinkType.REQUESTBOARD ||
           UILink == Ref_UiLinkType.WARDROBE ||
           UILink == Ref_UiLinkType.MAILBOX ||
           UILink == Ref_UiLinkType.NPCSHOP ||
           UILink == Ref_UiLinkType.MARKET)
        {
            if (!RsGetItemMgr.IsPlaceByUILinkTypeObject(UILink))
            {
                RsString.MsgBox(Ref_MessageBox.Shortcut_Failed_No_Object);
                return false;
            }
        }

        switch (UILink)
        {
            case Ref_UiLinkType.NPCSHOP:
                {
                    RsUIMode.Begin(eRsUIMode.Shop_NPC, RsUIMode.eOption.useWindowTask);
                }
                break;
            case Ref_UiLinkType.ROOMEDIT:
                {
                    RsUIMode.Begin(eRsUIMode.RoomEdit, RsUIMode.eOption.useWindowTask);
                }
                break;
            case Ref_UiLinkType.INVENTORY:
                {
                    RsUIMode.WindowInventory.OpenInventory();
                }
                break;
            case Ref_UiLinkType.WARDROBE:
                {
                    RsUIMode.Begin(eRsUIMode.Room_Dress, RsUIMode.eOption.useWindowTask);
                }
                break;
            case Ref_UiLinkType.REQUESTBOARD:
                {
                    RsUIMode.Begin(eRsUIMode.Request, RsUIMode.eOption.useWindowTask);
                }
                break;
            case Ref_UiLinkType.MARKET:
                {
                    RsUIMode.Begin(eRsUIMode.Market, RsUIMode.eOption.useWindowTask);
                }
                break;
            case Ref_UiLinkType.FRIEND:
                {
                    RsUIMode.Begin(eRsUIMode.Friend, RsUIMode.eOption.useWindowTask);
                }
                break;
            case Ref_UiLinkType.TIMELINE:
                {
                    RsUIMode.Begin(eRsUIMode.TimeLine, RsUIMode.eOption.useWindowTask);
                }
                break;
            case Ref_UiLinkType.PROFILE:
                {
                    RsUIWindow.ShowWindow(RsUIMode.WindowProfile);
                }
                break;
            case Ref_UiLinkType.SCREENSHOT:
                {
                    RsUIMode.Begin(eRsUIMode.Screenshot, RsUIMode.eOption.useWindowTask);
                }
                break;
            case Ref_UiLinkType.MAILBOX:
                {
                    RsUIMode.Begin(eRsUIMode.Post_main, RsUIMode.eOption.useWindowTask);
                }
                break;
            case Ref_UiLinkType.FRIENDSADD:
                {
                    // Friend add opens the friend mode first, then the add window on top of it.
                    RsUIMode.Begin(eRsUIMode.Friend, RsUIMode.eOption.useWindowTask);
                    RsUIWindow.ShowWindow(RsUIMode.WindowFriendAdd);
                }
                break;
            case Ref_UiLinkType.LUCKYBOX:
                {
                    // The lucky box group, and the guide book's opened-by-button flag and init,
                    // are set before their modes start.
                    RsLuckyBoxMgr.ShowLuckyBoxGroup = 1;
                    RsUIMode.Begin(eRsUIMode.LuckyBox_Main, RsUIMode.eOption.useWindowTask);
                }
                break;
            case Ref_UiLinkType.BOOK:
                {
                    RsUIMode.WindowGuideBookMain.OpenByButton = true;
                    RsUIMode.WindowGuideBookMain.init();
                    RsUIMode.Begin(eRsUIMode.Book, RsUIMode.eOption.useWindowTask);
                }
                break;
        }

        return true;
    }

    /// <summary>
    /// Mesh 제거
    /// </summary>
    /// <param name="mesh">메쉬</param>
    public static void DestroyMesh(ref Mesh mesh, bool allowDestroyingAssets = false)
    {
        // Outside play mode the mesh is destroyed at once, because Destroy is not allowed outside
        // play mode.
        if (!Application.isPlaying)
        {
            if (mesh != null)
            {
                UnityEngine.Object.DestroyImmediate(mesh);
                mesh = null;
            }
            return;
        }

        // In play mode, immediate destruction is used only when a network instance exists, it is
        // Valrinor, and the platform asks for immediate destroy; otherwise Unity destroys the mesh
        // at the end of the frame. The ref is set to null either way, so the caller's field does
        // not keep the destroyed mesh.
        if (RsNetwork.IsInstancing &&
            RsNetwork.Kind == eRsNetworkKind.Valrinor &&
            mesh != null &&
            RsPlatformMgr.Get.IsDestroyImmediate)
        {
            UnityEngine.Object.DestroyImmediate(mesh, allowDestroyingAssets);
            mesh = null;
        }
        else
        {
            if (mesh != null)
            {
                UnityEngine.Object.Destroy(mesh);
            }
            mesh = null;
        }
    }

    /// <summary>
    /// Material 제거
    /// </summary>
    /// <param name="mat">머터리얼</param>
    /// <param name="removeinfo"></param>
    public static void DestroyMaterial(ref Material mat, bool allowDestroyingAssets = false, bool removeinfo = true)
    {
        // Clipping info keyed by the material's instance id is removed first, while mat is still
        // set.
        if (removeinfo && mat != null)
        {
            RsRendererClippingByNGUI.RemoveInfo(mat.GetInstanceID());
        }

        // Same immediate-destroy rule as DestroyMesh; in the deferred branch, edit mode uses
        // DestroyImmediate instead.
        if (RsNetwork.IsInstancing &&
            RsNetwork.Kind == eRsNetworkKind.Valrinor &&
            mat != null &&
            RsPlatformMgr.Get.IsDestroyImmediate)
        {
            UnityEngine.Object.DestroyImmediate(mat, allowDestroyingAssets);
            mat = null;
        }
        else
        {
            if (mat != null)
            {
                if (Application.isPlaying == true)
                {
                    UnityEngine.Object.Destroy(mat);
                }
                else
                {
                    UnityEngine.Object.DestroyImmediate(mat, allowDestroyingAssets);
                }
            }
            mat = null;
        }
    }

    /// <summary>
    /// 텍스쳐 제거
    /// </summary>
    /// <param name="tex">텍스쳐</param>
    public static void DestroyTexture(ref Texture tex, bool allowDestroyingAssets = false)
    {
        // Same destroy rules as DestroyMaterial, without the clipping info.
        if (RsNetwork.IsInstancing &&
            RsNetwork.Kind == eRsNetworkKind.Valrinor &&
            tex != null &&
            RsPlatformMgr.Get.IsDestroyImmediate)
        {
            UnityEngine.Object.DestroyImmediate(tex, allowDestroyingAssets);
            tex = null;
        }
        else
        {
            if (tex != null)
            {
                if (Application.isPlaying == true)
                {
                    UnityEngine.Object.Destroy(tex);
                }
                else
                {
                    UnityEngine.Object.DestroyImmediate(tex, allowDestroyingAssets);
                }
            }

            tex = null;
        }
    }

    public static void DestroyTexture(ref Texture2D tex, bool allowDestroyingAssets = false)
    {
        // Texture2D version: outside the immediate case it always uses deferred Destroy.
        if (RsNetwork.IsInstancing &&
            RsNetwork.Kind == eRsNetworkKind.Valrinor &&
            tex != null &&
            RsPlatformMgr.Get.IsDestroyImmediate)
        {
            UnityEngine.Object.DestroyImmediate(tex, allowDestroyingAssets);
            tex = null;
        }
        else
        {
            if (tex != null)
            {
                UnityEngine.Object.Destroy(tex);
            }

            tex = null;
        }
    }

    /// <summary>
    /// Reparents only when the parent differs, raising IsParentChangeMode just around the
    /// assignment. A null parentTrans does nothing, so this never unparents, and assigning parent
    /// keeps the world position.
    /// </summary>
    public static void SetParentTransform(GameObject item, Transform parentTrans)
    {
        if (parentTrans != null)
        {
            if (item.transform.parent != parentTrans)
            {
                RsUtil.IsParentChangeMode = true;
                item.transform.parent = parentTrans;
                RsUtil.IsParentChangeMode = false;
            }
        }
    }

    /// <summary>
    /// Empty string when the price-type row is missing.
    /// </summary>
    public static string GetPriceIconName(Ref_PriceType type, bool isSmall = true)
    {
        DBC_PriceType priceType = DBC_PriceType.GetData((int)type);
        if (priceType != null)
            return isSmall ? priceType.SmallIcon : priceType.LargeIcon;

        return string.Empty;
    }

    public static string GetPriceName(Ref_PriceType type)
    {
        DBC_PriceType priceType = DBC_PriceType.GetData((int)type);
        if (priceType != null)
            return priceType.Name;

        return string.Empty;
    }

    /// <summary>
    /// Limit for a level from ascending level thresholds: it takes the count of the last threshold
    /// at or below UserLevel. Levels [1, 10, 20] with counts [3, 5, 8] give 5 at level 15. At level
    /// 0 nothing matches and the first count, 3, is used; a matched count of 0 is also replaced by
    /// the first count. LimitCntArray must be as long as the thresholds reached.
    /// </summary>
    public static int GetItemLimitCount(int UserLevel, int[] LimitCntLevelArray, int[] LimitCntArray)
    {
        int LimitCount = 0;
        for (int i = 0; i < LimitCntLevelArray.Length; ++i)
        {
            if (UserLevel < LimitCntLevelArray[i])
            {
                break;
            }

            LimitCount = LimitCntArray[i];
        }

        // 최초 보충 수량이 안 넘어왔을때 방어 코드
        if (0 == LimitCount && LimitCntArray.Length > 0)
        {
            LimitCount = LimitCntArray[0];
        }

        return LimitCount;
    }

    /// <summary>
    /// When true, rows flagged as test data are shown too.
    /// </summary>
    public static bool AllowTestData = false;

    /// <summary>
    /// A row is shown when IsShow is set and it is either not test data or AllowTestData is on.
    /// </summary>
    public static bool IsDBCShow(bool isShow, bool isTestData)
    {
        if (isShow == true)
        {
            if (isTestData == false)
            {
                return true;
            }
            else
            {
                return AllowTestData;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Works out the object's end tile from its start, size and flip, then checks it with the
    /// bounds overload. Floor objects span placeHeight along x and placeWidth along y, swapped when
    /// flipped, so width 2 and height 3 at (4, 4) unflipped end at (6, 5). Wall objects reach
    /// placeHeight + placeWidth - 1 along one axis and placeHeight - 1 along the other.
    /// </summary>
    public static bool CheckInArea(bool areaIsWall, int areaStartX, int areaStartY, int areaEndX, int areaEndY, bool objectIsWall,
        bool objectIsFlip, int objectStartX, int objectStartY, int placeWidth, int placeHeight)
    {
        int objectEndX = 0;
        int objectEndY = 0;
        if (objectIsWall)
        {
            if (objectIsFlip == false)
            {
                objectEndX = objectStartX + placeHeight + placeWidth - 1;
                objectEndY = objectStartY + placeHeight - 1;
            }
            else
            {
                objectEndX = objectStartX + placeHeight - 1;
                objectEndY = objectStartY + placeHeight + placeWidth - 1;
            }
        }
        else
        {
            if (objectIsFlip == false)
            {
                objectEndX = objectStartX + placeHeight - 1;
                objectEndY = objectStartY + placeWidth - 1;
            }
            else
            {
                objectEndX = objectStartX + placeWidth - 1;
                objectEndY = objectStartY + placeHeight - 1;
            }
        }

        return CheckInArea(areaIsWall, areaStartX, areaStartY, areaEndX, areaEndY, objectStartX, objectStartY, objectEndX, objectEndY);
    }

    /// <summary>
    /// Floor areas need both corners inside the inclusive rectangle. For walls, wallLine is the
    /// smaller of the two spans. If the x span equals it the wall is treated as right (IsLeft
    /// false), else if the y span does, as left. Both corners must then pass CheckInWall, the end
    /// corner with its one-tile allowance.
    /// </summary>
    public static bool CheckInArea(bool areaIsWall, int areaStartX, int areaStartY, int areaEndX, int areaEndY, int objectStartX, int objectStartY, int objectEndX, int objectEndY)
    {
        if (areaIsWall == false)
        {
            if (areaStartX <= objectStartX && objectStartX <= areaEndX
                && areaStartY <= objectStartY && objectStartY <= areaEndY
                && areaStartX <= objectEndX && objectEndX <= areaEndX
                && areaStartY <= objectEndY && objectEndY <= areaEndY)
            {
                return true;
            }
        }
        else
        {
            int wallSize = areaEndX - areaStartX;
            int checkWallSize = areaEndY - areaStartY;

            int wallLine;
            if (wallSize < checkWallSize)
            {
                wallLine = wallSize;
            }
            else
            {
                wallLine = checkWallSize;
            }

            bool IsLeft = false;
            if (areaStartX + wallLine == areaEndX)
            {
                IsLeft = false;
            }
            else if (areaStartY + wallLine == areaEndY)
            {
                IsLeft = true;
            }

            if (CheckInWall(IsLeft, areaStartX, areaStartY, areaEndX, areaEndY, objectStartX, objectStartY, false)
                && CheckInWall(IsLeft, areaStartX, areaStartY, areaEndX, areaEndY, objectEndX, objectEndY, true))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Tests a tile against a slanted wall strip: on a left wall the allowed x range moves by one
    /// for each step in y. Area (0, 0) to (5, 2) at y 1 allows x from 1 up to but not including 4,
    /// or 5 with wallMousePick. Right walls swap the roles of x and y.
    /// </summary>
    public static bool CheckInWall(bool isLeftWall, int areaStartX, int areaStartY, int areaEndX, int areaEndY, int targetX, int targetY, bool wallMousePick)
    {
        if (isLeftWall == true)
        {
            if (areaStartY <= targetY && targetY <= areaEndY)
            {
                int WallStartX = areaStartX + (targetY - areaStartY);
                int WallEndX = areaEndX + (targetY - areaEndY);

                if (wallMousePick == true)
                {
                    WallEndX += 1;
                }

                if (WallStartX <= targetX && targetX < WallEndX)
                {
                    return true;
                }
            }
        }
        else
        {
            if (areaStartX <= targetX && targetX <= areaEndX)
            {
                int WallStartY = areaStartY + (targetX - areaStartX);
                int WallEndY = areaEndY + (targetX - areaEndX);

                if (wallMousePick == true)
                {
                    WallEndY += 1;
                }

                if (WallStartY <= targetY && targetY < WallEndY)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Crash reporting runs only when InitCrashlytics and the matching Use flag are both true.
    /// </summary>
    public static bool InitCrashlytics = false;
    public static bool UseFabricLog = true;
    public static bool UseFabricProtocol = false;
    public static bool UseFabricException = true;

    public static bool IsFabricLog
    {
        get
        {
            return (InitCrashlytics == true && UseFabricLog == true);
        }
    }

    public static bool IsFabricProtocol
    {
        get
        {
            return (InitCrashlytics == true && UseFabricProtocol == true);
        }
    }

    public static void Fabric_Log(string log)
    {
        if (InitCrashlytics == true && UseFabricLog == true)
        {
        }
    }

    public static void Fabric_KeyValue(object key, object value)
    {
        if (InitCrashlytics == true && UseFabricLog == true)
        {
        }
    }

    /// <summary>
    /// Uses name as the reason and trims one more stack line than the default, for the extra frame
    /// this overload adds.
    /// </summary>
    public static void Fabric_Exception(string name)
    {
        Fabric_Exception(name, name, 3);
    }

    /// <summary>
    /// Saves an exception record with name, reason and the current request names, at most once
    /// every 3 seconds; calls inside that window are dropped.
    /// </summary>
    public static void Fabric_Exception(string name, string reason, int removeLine = 2)
    {
        if (InitCrashlytics == true && UseFabricException == true)
        {
            if ((DateTime.UtcNow - lastSendTime).TotalSeconds < 3.0d)
            {
                return;
            }


            string stackTraceString = string.Empty;
            try
            {
                stackTraceString = System.Environment.StackTrace;
                stackTraceString = RemoveCallstackLine(stackTraceString, removeLine);
            }
            catch
            {
            }

            Fabric_KeyValue("CurrentRequestNames", RsNetwork.CurrentRequestNames);
            RsGlobalLocalDBMgr.Get.SaveExceptionXml(name, reason, RsNetwork.CurrentRequestNames);
            lastSendTime = DateTime.UtcNow;
        }
    }

    /// <summary>
    /// 관례경로 전달.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="reason"></param>
    /// <param name="addString"></param>
    public static void Fabric_Exception_AddString(string name, string reason, string addString = null)
    {
        // Same throttled report as Fabric_Exception, with addString joined to the first kept stack
        // line.
        if (InitCrashlytics == true && UseFabricException == true)
        {
            if ((DateTime.UtcNow - lastSendTime).TotalSeconds < 3.0d)
            {
                return;
            }

            string stackTraceString = string.Empty;
            try
            {
                stackTraceString = System.Environment.StackTrace;
                stackTraceString = RemoveCallstackLine(stackTraceString, 2, addString);
            }
            catch
            {
            }

            Fabric_KeyValue("CurrentRequestNames", RsNetwork.CurrentRequestNames);
            RsGlobalLocalDBMgr.Get.SaveExceptionXml(name, reason, RsNetwork.CurrentRequestNames);
            lastSendTime = DateTime.UtcNow;
        }
    }

    /// <summary>
    /// Same throttled report, for callers that already hold a stack trace.
    /// </summary>
    public static void Fabric_ExceptionTrace(string name, string reason, string stackTrace)
    {
        if (InitCrashlytics == true && UseFabricException == true)
        {
            if ((DateTime.UtcNow - lastSendTime).TotalSeconds < 3.0d)
            {
                return;
            }

            Fabric_KeyValue("CurrentRequestNames", RsNetwork.CurrentRequestNames);
            RsGlobalLocalDBMgr.Get.SaveExceptionXml(name, reason, RsNetwork.CurrentRequestNames);

            lastSendTime = DateTime.UtcNow;
        }
    }

    /// <summary>
    /// Time of the last saved report. It starts at class initialization, so reports in the first 3
    /// seconds after that are dropped too.
    /// </summary>
    private static DateTime lastSendTime = DateTime.UtcNow;

    private static readonly string[] StringDelimiters = new string[] { Environment.NewLine };

    /// <summary>
    /// Drops the first lineCount lines of a stack trace and appends addString to the first line
    /// kept: five lines with lineCount 2 keep lines three to five. The input comes back unchanged
    /// when lineCount is 0 or less or the trace is not longer than lineCount. Uses the shared
    /// builder.
    /// </summary>
    public static string RemoveCallstackLine(string stackTraceString, int lineCount, string addString = null)
    {
        if (lineCount <= 0)
        {
            return stackTraceString;
        }

        string[] textItems = stackTraceString.Split(StringDelimiters, StringSplitOptions.None);
        if (textItems.Length > lineCount)
        {
            builder.Remove(0, builder.Length);

            for (int i = lineCount; i < textItems.Length; i++)
            {
                if (builder.Length > 0)
                {
                    builder.Append(System.Environment.NewLine);
                }
                builder.Append(textItems[i]);
                if (i == lineCount && string.IsNullOrEmpty(addString) == false)
                {
                    builder.Append(addString);
                }
            }

            return builder.ToString();
        }
        return stackTraceString;
    }

    /// <summary>
    /// Exception처리 발생시 안내 후 앱을 종료한다.
    /// </summary>
    public static void ShowQuitBox(eReLoginKind kind)
    {
        // 태스크 스톱
        if (RsTaskGroupManager.IsInstancing)
        {
            RsTaskGroupManager.Get.StopAllTaskGroup();
            RsTaskGroupManager.Get.StopAllCoroutines();
        }

        // After stopping tasks, it reports the kind and shows an error box with the kind's number,
        // e.g. 6002 for RsPrefabPool_Is_Null; any answer quits the app.
        Fabric_Exception("RsUtil.ShowReLoginBox", string.Format("kind = {0}", kind));

        RsString.MsgBox(Ref_FreeBundleString.GameClientException, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
        {
            ApplicationQuit(false);
        }, (int)kind);
    }

    /// <summary>
    /// Ascending comparison of two ints, returning -1, 0 or 1.
    /// </summary>
    public static int SortByIndex(int grade_Left, int grade_Right)
    {
        if (grade_Left < grade_Right)
        {
            return -1;
        }
        else if (grade_Left > grade_Right)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// 아이템 배치가능한가.
    /// </summary>
    /// <param name="itemid"></param>
    /// <returns></returns>
    public static bool IsPossiblePlaceInRoom(int itemid)
    {
        // An unknown id reaches the overload below as null and gives false.
        return IsPossiblePlaceInRoom(DBC_ItemData.GetData(itemid));
    }
    /// <summary>
    /// 아이템 배치가능한가.
    /// </summary>
    /// <param name="itemdata"></param>
    /// <returns></returns>
    public static bool IsPossiblePlaceInRoom(this DBC_ItemData itemdata)
    {
        // Placeable in a room only when all of these hold: placement item, DEFAULT or SKINTYPE
        // place type, not a craft material, not edible, and IsFloor set.
        if (itemdata == null)
        {
            return false;
        }

        // 배치아이템인가.
        if (itemdata.ItemType != Ref_ItemType.PLACEITEM)
        {
            return false;
        }
        // 배치 용도중 [루트] 또는 [벽면] 보드재질인지 / 방에 배치할수 있는지 검사
        if (itemdata.PlaceType != Type_ItemPlaceType.DEFAULT && itemdata.PlaceType != Type_ItemPlaceType.SKINTYPE)
        {
            return false;
        }
        // [유저] 또는 [NPC] 사용 재료인지 검사
        if (itemdata.CraftObjType != Ref_CraftType.NONE)
        {
            return false;
        }
        // 보[식재료]인지 검사
        if (itemdata.Eatable)
        {
            return false;
        }

        // 층고 상관없이 배치되는 아이템인지
        if (!itemdata.IsFloor)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 지역이 열려있는지.
    /// </summary>
    /// <param name="fieldid"></param>
    /// <returns></returns>
    public static bool IsOpenRoomFieldZone(int fieldid)
    {
        // True only when every zone listed for fieldid has an opened zone of the same group in the
        // user's home field; the field checked is always the home field, whatever fieldid is. An
        // empty zone list gives true, and a missing home field gives false.
        CDField field = RsGlobalUserMgr.Get.MyData.Home.GetFieldByFieldID(CDHome.MyHomeFieldID);

        // 없으면 꺼져있는거.. ㅠㅠ
        if (field == null)
        {
            return false;
        }

        // 필드 존리스트 가져오기.
        var myHomeZoneList = RsNetGameData.Get.GetZoneList(fieldid);

        System.Collections.IDictionaryEnumerator it = myHomeZoneList.GetEnumerator();

        while (it.MoveNext())
        {
            // 존리스트에서 각각의 존 el
            DBC_ZoneList zonelist = (it.Value as DBC_ZoneList);

            // field에서 존리스트 - zone 가져오기.
            CDZone zone = field.GetZoneByGroupID(zonelist.ZoneGroupId);

            // 없으면 꺼졌거나, 존재하지않은감.. 어떻게 보면 더 꺼진거다..;
            if (null == zone || zone.ZoneState != eRsZoneState.Opened)
            {
                // 연결안된부분이나 해금되지않은 부분이 있다면. 꺼진걸로 보고 리턴한다.
                return false;
            }
        }

        return true;

    }

    public static int GetResetCoolTimePrice(float remainSeconds)
    {
        int resetPrice = 0;

        // One unit per started hour, at least 1: 3600 seconds cost 1, 3601 cost 2 and 7200 cost 2.
        // Zero or negative times also cost 1.
        const float maxCoolTime = 60 * 60 * 1f;
        if (remainSeconds <= maxCoolTime)
        {
            resetPrice = 1;
        }
        else
        {
            float hour = remainSeconds / maxCoolTime;
            float mod = remainSeconds % maxCoolTime;

            resetPrice = (int)(mod > 0f ? hour + 1f : hour);
        }

        return resetPrice;
    }

    /// <summary>
    /// Maps a skin type to an equip slot. Accessories also need their slot number, and anything
    /// unmatched, including an accessory without a slot, gives Max.
    /// </summary>
    public static RsDBChar.eEquip ConvertEquipPart(Type_ItemCharSkinType skinType, Type_AccessorySlot accSlotType = Type_AccessorySlot.NONE)
    {
        if (skinType == Type_ItemCharSkinType.HAIR)
        {
            return RsDBChar.eEquip.Hair;
        }
        else if (skinType == Type_ItemCharSkinType.FACE)
        {
            return RsDBChar.eEquip.Eye;
        }
        else if (skinType == Type_ItemCharSkinType.CLOTHES)
        {
            return RsDBChar.eEquip.Clothes;
        }
        else if (skinType == Type_ItemCharSkinType.ZACC)
        {
            switch (accSlotType)
            {
                case Type_AccessorySlot.ACC_SLOT_1: return RsDBChar.eEquip.Accessory1;
                case Type_AccessorySlot.ACC_SLOT_2: return RsDBChar.eEquip.Accessory2;
                case Type_AccessorySlot.ACC_SLOT_3: return RsDBChar.eEquip.Accessory3;
                case Type_AccessorySlot.ACC_SLOT_4: return RsDBChar.eEquip.Accessory4;
            }
        }

        return RsDBChar.eEquip.Max;
    }

    /// <summary>
    /// Spawns by name when the pool already knows prefabName; otherwise it loads the prefab from
    /// the bundle and spawns from the prefab object. A prefab that cannot be loaded gives null.
    /// </summary>
    public static Transform SpawnWithBundle(this PathologicalGames.SpawnPool pool, string prefabName, eBundleNameType bundleName, Vector3 pos, Quaternion rot)
    {
        Transform tr = null;
        if (!pool.ContainsKey(prefabName))
        {
            GameObject prefab = ResourcesLoad(prefabName, bundleName) as GameObject;
            if (null != prefab)
                tr = pool.Spawn(prefab, pos, rot);
        }
        else
            tr = pool.Spawn(prefabName, pos, rot);
        return tr;
    }

    /// <summary>
    /// Same as above, at the origin with no rotation.
    /// </summary>
    public static Transform SpawnWithBundle(this PathologicalGames.SpawnPool pool, string prefabName, eBundleNameType bundleName)
    {
        Transform tr = null;
        if (!pool.ContainsKey(prefabName))
        {
            GameObject prefab = ResourcesLoad(prefabName, bundleName) as GameObject;
            if (null != prefab)
                tr = pool.Spawn(prefab, Vector3.zero, Quaternion.identity);
        }
        else
            tr = pool.Spawn(prefabName, Vector3.zero, Quaternion.identity);
        return tr;
    }

    /// <summary>
    /// Same, passing useObjPath and bUseCashing through to ResourcesLoad.
    /// </summary>
    public static Transform SpawnWithBundle(this PathologicalGames.SpawnPool pool, string prefabName, eBundleNameType bundleName, bool useObjPath, bool bUseCashing)
    {
        Transform tr = null;
        if (!pool.ContainsKey(prefabName))
        {
            GameObject prefab = ResourcesLoad(prefabName, bundleName, useObjPath, bUseCashing) as GameObject;
            if (null != prefab)
                tr = pool.Spawn(prefab, Vector3.zero, Quaternion.identity);
        }
        else
            tr = pool.Spawn(prefabName, Vector3.zero, Quaternion.identity);
        return tr;
    }

    /// <summary>
    /// Turns a full path into an "Assets/..." path by removing Application.dataPath: with dataPath
    /// "/p/Assets", "/p/Assets/Tex/a.png" becomes "Assets/Tex/a.png". Backslashes become forward
    /// slashes first, so Windows paths match too.
    /// </summary>
    public static string DataPath_To_AssetPath(string dataPath)
    {
        string convert = dataPath.Replace("\\", "/");
        string assetPath = convert.Replace(Application.dataPath, string.Empty);
        assetPath = assetPath.Insert(0, "Assets");
        assetPath = assetPath.Replace("\\", "/");
        return assetPath;
    }

    /// <summary>
    /// Reverse of DataPath_To_AssetPath: "Assets" is removed and Application.dataPath put in front,
    /// so "Assets/Tex/a.png" becomes dataPath + "/Tex/a.png".
    /// </summary>
    public static string AssetPath_To_DataPath(string assetPath)
    {
        string convert = assetPath.Replace("\\", "/");
        string dataPath = convert.Replace("Assets", string.Empty);
        dataPath = dataPath.Insert(0, Application.dataPath);
        dataPath = dataPath.Replace("\\", "/");
        return dataPath;
    }

    /// <summary>
    /// During an event request-count buff, the required amount is scaled by the buff rate and
    /// floored, but never below 1: 10 at 1.5 gives 15, and 1 at 0.5 gives 1. Otherwise the amount
    /// is unchanged.
    /// </summary>
    public static int CheckRequestItemValue(int RequestItemValue)
    {
        if (CDRequest.Get.IsEventRequestCountBuff)
        {
            return Mathf.Max(1, Mathf.FloorToInt(RequestItemValue * CDRequest.Get.RequestCountBuffRate));
        }

        return RequestItemValue;

    }
}
