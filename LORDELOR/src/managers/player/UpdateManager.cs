/*
 * Downloads the latest version text from a URL and calls notifyNewUpdate when it differs from the
 * current version; update does nothing.
 */
using System;
using System.Net;
using Microsoft.Xna.Framework;

namespace LORDELOR.managers.player
{
    public class UpdateManager
    {
        private string url;

        private string currentVersion;

        public UpdateManager(string url, string currentVersion)
        {
            this.url = url;
            this.currentVersion = currentVersion;
        }

        public void  update(GameTime gameTime)
        {
                
        }


        public virtual void checkForUpdates()
        {
            string latestVersion = "";
            try
            {
                using (WebClient client = new WebClient())
                {
                    latestVersion = (client.DownloadString(url));
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and leaves latestVersion empty, which stops the
                // notification.
                Manager2D.DebugManager.DebugText += e.Message;
            }
            // This is exact string inequality, not ordering, so an older remote version or extra
            // whitespace in the response also triggers it.
            if (!latestVersion.Equals("") && !latestVersion.Equals(currentVersion))
            {
                notifyNewUpdate();
            }
        }

        public virtual void notifyNewUpdate()
        {
            
        }
    }
}
