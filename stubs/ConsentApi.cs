// A plain stand-in for the consent SDK that Luminati drives, not the SDK: the dialog is a flag and the
// choice is kept in memory. choose is stand-in only: the user's answer in the dialog.
using System;
using UnityEngine;

namespace io.topvpn.vpn_api
{
    public static class api
    {
        public enum DIALOG_TYPE { WHITE_THEME }
        public enum BTN_PEER_TXT { GREEN_OLD }
        public enum BTN_NOT_PEER_TXT { GREEN_OLD }

        public static DIALOG_TYPE dialog_type;
        public static BTN_PEER_TXT btn_peer_txt;
        public static BTN_NOT_PEER_TXT btn_not_peer_txt;
        public static string tos_link;
        public static Action<int> selection_listener;
        /// 0 no choice yet, 1 peer (opted in), 2 not peer.
        public static readonly string[] CHOICE = { "NONE", "PEER", "NOT_PEER" };
        public static int user_selection;
        public static bool dialogOpen;

        public static void init(bool showDialog)
        {
            Debug.Log("Consent SDK started");
            if (showDialog)
            {
                dialogOpen = true;
                Debug.Log("Consent dialog shown");
            }
        }

        public static void clear_selection() => user_selection = 0;

        public static void choose(int choice)
        {
            user_selection = choice;
            dialogOpen = false;
            selection_listener?.Invoke(choice);
        }
    }
}
