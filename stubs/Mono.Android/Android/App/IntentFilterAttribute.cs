/*
 * Stand-in for Mono.Android (not served by any registry here): a manifest intent filter.
 */
using System;

namespace Android.App
{
    /// <summary>
    /// The intents (by action) that a component answers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public string Label { get; set; }

        public string Icon { get; set; }
    }
}
