// Replacement for the AnalytiAll analytics SDK: prints each event to the console instead of sending it.
using System;
using System.Collections.Generic;

namespace AnalytiAll
{
    public static class EventManager
    {
        public static void LogEvent(string name, Dictionary<string, string> parameters)
        {
            string line = "[analytics] " + name;
            if (parameters != null)
            {
                foreach (KeyValuePair<string, string> p in parameters)
                    line += " " + p.Key + "=" + p.Value;
            }
            Console.WriteLine(line);
        }

        public static void ButtonClick(string name)
        {
            Console.WriteLine("[analytics] button " + name);
        }
    }
}
