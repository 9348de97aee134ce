// Stand-in for the UnityAndroidTookit plug-in: the device's e-mail composer (TookitManager, a support
// mail with a screenshot attached) and the Google Play store page (InviteToGooglePlay.rtUs, "rate us").
// Nothing leaves the machine: the mail is printed and kept in TookitManager.LastEmail, a store-page
// request is printed and counted in InviteToGooglePlay.StorePageRequests. Engine.Reset clears both.
using System.IO;
using UnityEngine;

namespace UnityAndroidTookit
{
    /// <summary>An e-mail handed to the composer.</summary>
    public sealed class SentEmail
    {
        internal SentEmail(string subject, string body, string imageAbsPath)
        {
            Subject = subject;
            Body = body;
            ImagePath = imageAbsPath;
        }

        public string Subject { get; }
        public string Body { get; }
        public string ImagePath { get; }
    }

    public class TookitManager
    {
        static TookitManager()
        {
            Engine.Resetting += () => LastEmail = null;
        }

        /// <summary>The last e-mail sent, or null.</summary>
        public static SentEmail LastEmail { get; private set; }

        public TookitManager() { }

        public void SendEmailWithImage(string subject, string body, string imageAbsPath)
        {
            LastEmail = new SentEmail(subject, body, imageAbsPath);
            bool attached = !string.IsNullOrEmpty(imageAbsPath) && File.Exists(imageAbsPath);
            Debug.Log("[toolkit stand-in] e-mail composer opened\n  subject: " + subject + "\n  body: " + body +
                "\n  attachment: " + imageAbsPath + (attached ? "" : " (file missing)"));
        }
    }

    public static class InviteToGooglePlay
    {
        static InviteToGooglePlay()
        {
            Engine.Resetting += () => StorePageRequests = 0;
        }

        /// <summary>How many times the store page was asked for.</summary>
        public static int StorePageRequests { get; private set; }

        public static void rtUs()
        {
            StorePageRequests++;
            Debug.Log("[toolkit stand-in] Google Play store page opened (rate us), request " + StorePageRequests);
        }
    }
}
