/*
 * Holds a started flag, start and last times, and two maps keyed by string: one of log entries and
 * one of function timings. Every public method has an empty body, so calls change none of this
 * state.
 */
using System.Collections.Generic;

public static class RsFieldLoadingDebug
{
    private static bool m_started = false;

    private static float m_start = 0.0f;
    private static float m_last = 0.0f;

    /// <summary>
    /// One log entry: its key, plus the time it began and the time it was last touched.
    /// </summary>
    private class debugLog
    {
        public string m_key;
        public float m_begin;
        public float m_last;
    }
    private static Dictionary<string, debugLog> m_units = new Dictionary<string, debugLog>();

    /// <summary>
    /// One function timing: the time it began and the measured duration.
    /// </summary>
    private class funcDuration
    {
        public float m_begin;
        public float m_duration;
    }
    private static Dictionary<string, funcDuration> m_funcs = new Dictionary<string, funcDuration>();

    public static void Start()
    {
    }

    public static void Log(string key, string msg, bool bShowLog = true)
    {
    }

    public static void FunctionBegin(string key)
    {
    }

    public static void FunctionEnd(string key)
    {
    }

    public static void End()
    {
    }
}
