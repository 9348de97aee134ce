using System;
using UnityEngine;
using GUI.DevPackage;

namespace GUI.GuiDateTime
{
    /// <summary>
    /// Tells whether this launch is the first one of the calendar day, decided once in Awake.
    /// </summary>
    public class GUIDateTime : SingleInstance<GUIDateTime>
    {
        const string lastLaunchDateKey = "gui_last_launch_date";

        public bool isNewDay { get; private set; }

        void Awake()
        {
            SingleInstance<GUIDateTime>.Instance = this;
            DateTime today = DateTime.Now.Date;
            isNewDay = !PlayerPrefs.HasKey(lastLaunchDateKey) || GUIPlayerPrefs.GetDate(lastLaunchDateKey, today).Date != today;
            GUIPlayerPrefs.SetDate(lastLaunchDateKey, today);
        }
    }
}
