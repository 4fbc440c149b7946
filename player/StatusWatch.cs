// Prints each change of the game's state (RsGlobalGameStatusMgr.CurrentStatus), e.g. "status: Splash -> LoadingLogin".
// Looked up by name and read only while the manager exists (its Get would make one).
using System;
using System.IO;
using System.Reflection;
using UnityEngine.Internal;

namespace GamePlayer
{
	public sealed class StatusWatch
	{
		readonly TextWriter m_Out;
		readonly PropertyInfo m_Exists, m_Get, m_Status;
		string m_Last;

		public StatusWatch(TextWriter output)
		{
			m_Out = output;
			Type t = TypeFinder.Find("RsGlobalGameStatusMgr");
			if (t == null)
				return;
			m_Exists = t.GetProperty("IsInstancing", BindingFlags.Public | BindingFlags.Static);
			m_Get = t.GetProperty("Get", BindingFlags.Public | BindingFlags.Static);
			m_Status = t.GetProperty("CurrentStatus", BindingFlags.Public | BindingFlags.Instance);
		}

		public string Current { get { return m_Last; } }

		public void Check()
		{
			if (m_Exists == null || m_Get == null || m_Status == null || !(bool)m_Exists.GetValue(null))
				return;
			object mgr = m_Get.GetValue(null);
			if (mgr == null)
				return;
			string now = Convert.ToString(m_Status.GetValue(mgr));
			if (now == m_Last)
				return;
			m_Out.WriteLine("status: " + (m_Last ?? "-") + " -> " + now + "  (" + UnityEngine.Time.realtimeSinceStartup.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " s)");
			m_Last = now;
		}
	}
}
