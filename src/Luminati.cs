/*
 * Sets up the imported api's consent dialog at start-up, with its theme, button styles and terms
 * link, and shows it only when no choice is stored. The selection listener logs each choice and
 * lights activeIndicator for choice 1. The button handlers reopen the dialog, show the settings
 * window with the current state, or clear the stored choice.
 */
using io.topvpn.vpn_api;
using UnityEngine;

public class Luminati : MonoBehaviour {
    [SerializeField]
    private GameObject settingsWindow;
    [SerializeField]
    private GameObject activeIndicator;
    [SerializeField]
    string tosLink;

    #region Native_event_handling
    void Start() {
       
        api.dialog_type = api.DIALOG_TYPE.WHITE_THEME;
        api.btn_peer_txt = api.BTN_PEER_TXT.GREEN_OLD;
        api.btn_not_peer_txt = api.BTN_NOT_PEER_TXT.GREEN_OLD;
        api.tos_link = tosLink;
        // Runs when the user picks in the native window, so the indicator follows the latest
        // choice.
        api.selection_listener = (int choice) => {
            Debug.Log("Hola: user selected "+api.CHOICE[choice]);
            if (activeIndicator != null) {
                activeIndicator.SetActive(choice == 1);
            }
        };
        // Only 0 and 1 are handled; any other stored selection leaves init uncalled.
        switch (api.user_selection) {
            case 0:
                //User did not make any choice yet. 
                //Show the native window and continue execution from selection_listener.
                Debug.Log("Hola: start app, api.get_user_selection() == 0, init native window");
                api.init(true);
                break;
            case 1:
                //User already made a choice. Do not show the native window.
                Debug.Log("Hola: start app, api.get_user_selection() == 1, start");
                api.init(false);
                break;
        }
    }
    #endregion

    public void ButtonSettings() {
        if (settingsWindow != null) {
            settingsWindow.SetActive(true);
        }
        if (activeIndicator != null) {
            activeIndicator.SetActive(api.user_selection == 1);
        }
    }

    public void ButtonOnOff() {
        // Passing true asks for the native window again, whatever was chosen before.
        api.init(true);
    }

    public void ButtonClearSelection() {
        // Clears the stored choice through the api.
        api.clear_selection();
    }
}
