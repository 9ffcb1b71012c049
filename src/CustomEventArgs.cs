/*
 * Carries one text message from an event raiser to its handlers.
 */
using System;

namespace SolneNo
{
    public class CustomEventArgs : EventArgs
    {
        string message;

        public CustomEventArgs(string m) { message = m; }

        public string Message() { return message; }

    }
}
