/*
 * A group-info callback whose effect depends on the action given at construction. "Disconnect"
 * removes the current group when one exists. "isConnected" records in Global whether a group
 * exists and whether this device owns it. Any other action does nothing.
 */
using Android.Net.Wifi.P2p;
using InstaShare.Droid.Model;
using InstaShare.Models;

namespace InstaShare.Droid.Service
{
    class MyGroupInfoListener : Java.Lang.Object, WifiP2pManager.IGroupInfoListener
    {
        private readonly string action;

        public MyGroupInfoListener(string action)
        {
            this.action = action;
        }

        public void OnGroupInfoAvailable(WifiP2pGroup group)
        {
            Global v_global = Global.getInstance();
            if (action == "Disconnect")
            {
                if (group != null)
                {
                    WifiManager.manager.RemoveGroup(WifiManager.channel, null);
                }
            }
            else if (action == "isConnected")
            {
                v_global.isConnected = group != null;
                v_global.isOwner = group != null && group.IsGroupOwner;
            }
        }
    }
}
