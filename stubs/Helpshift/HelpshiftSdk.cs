// Stand-in for the Helpshift support SDK (Helpshift): records what is opened and prints a line.
using System.Collections.Generic;
using UnityEngine;

namespace Helpshift
{
    public class HelpshiftSdk
    {
        static readonly HelpshiftSdk instance = new HelpshiftSdk();

        /// <summary>"conversation" or "faqs", in the order they were opened.</summary>
        public static List<string> Opened { get; } = new List<string>();

        public static HelpshiftSdk getInstance() => instance;

        public void install() { }

        public void showConversation() => Open("conversation");

        public void showFAQs() => Open("faqs");

        public void onApplicationQuit() { }

        static void Open(string what)
        {
            Opened.Add(what);
            Debug.Log("Helpshift: opened " + what);
        }
    }
}
