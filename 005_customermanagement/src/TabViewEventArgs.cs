/*
 * Event data that names a tab view and whether the switch is recorded in history; the
 * parameterless form defaults to CustomerInfo with history on.
 */
using System;
namespace customermanagement
{
    public sealed class TabViewEventArgs : EventArgs
    {
        public TabViewEventArgs() : this(TabViewType.CustomerInfo, true) { }

        public TabViewEventArgs(TabViewType view, bool add_to_history)
        {
            TabView = view;
            AddToHistory = add_to_history;
        }

        public TabViewType TabView { get; private set; }

        public bool AddToHistory { get; private set; }
    }
}
