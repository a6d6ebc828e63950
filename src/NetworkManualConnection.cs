/*
 * Reads an address and port from two UI texts, points NetworkManager at them, starts a client and
 * hides the manual connection menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class NetworkManualConnection : MonoBehaviour
{
    public Text connectionIP;
    public Text connectionPort;

    public void MakeManualConnection()
    {
        // If either field is empty, nothing changes.
        if (connectionIP.text == string.Empty || connectionPort.text == string.Empty)
            return;
        
        NetworkManager.singleton.networkAddress = connectionIP.text;
        // The same parsed port sets both matchPort and networkPort. Non-numeric text makes
        // int.Parse throw after the address is already set.
        NetworkManager.singleton.matchPort = int.Parse(connectionPort.text);
        NetworkManager.singleton.networkPort = int.Parse(connectionPort.text);
        NetworkManager.singleton.StartClient();
        NetworkControl.instance.guiComp.manualConnectionMenu.SetActive(false);
    }
}
