/*
 * Uploads a highscore string to a fixed URL as a form POST and records whether the last upload
 * worked. sendHighscore first escapes a few characters with mask, then appends an MD5 hash of the
 * escaped text plus a fixed suffix using hashString, and finally sends both with webPost.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Net;
using System.Security.Cryptography;

namespace LORDELOR.managers.player
{
    public class HighscoreManager
    {
        public static string DataSeparator = @"|";
        
        private bool lastUploadSuccessful;
        public bool LastUploadSuccessful
        {
            get { return lastUploadSuccessful; }
        }

        private string url;


        public HighscoreManager(string url)
        {
            this.url = url;
            // Starts true, so no failure is reported before any upload has been tried.
            lastUploadSuccessful = true;
        }

        public void sendHighscore(string data)
        {
            // The hash is taken over the masked text, so the sent data and the hash both come from
            // the same string.
            string maskedData = mask(data);
            string tstring = maskedData + "HIGHSCORE_SALT_PLACEHOLDER";
            string toHashdata = "data=" + maskedData + "&hash=" + this.hashString(tstring);
            this.webPost(toHashdata);
        }
        

        /// <summary>
        /// Replaces characters that have special meaning in form encoding with fixed tokens, e.g.
        /// "a-b+c" becomes "a_mi_b_pl_c".
        /// </summary>
        private string mask(string data)
        {
            data = Regex.Replace(data, @"[\%]", "_pe_");
            data = Regex.Replace(data, @"[\+]", "_pl_");
            data = Regex.Replace(data, @"[\']", "_ap_");
            data = Regex.Replace(data, @"[\-]", "_mi_");
            return data;
        }

        private void webPost(string data)
        {
            try
            {
                WebRequest webRequest = WebRequest.Create(url);
                webRequest.Method = "POST";
                byte[] byteArray = Encoding.UTF8.GetBytes(data);

                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.ContentLength = byteArray.Length;
                
                Stream dataStream = webRequest.GetRequestStream();
                dataStream.Write(byteArray, 0, byteArray.Length);
                dataStream.Close();

                webRequest.GetResponse().Close();


                lastUploadSuccessful = true;
            }
            catch (WebException e)
            {
                // Only WebException is caught here; any other exception from the request goes on
                // to the caller.
                Manager2D.DebugManager.DebugText += e.Message;
                lastUploadSuccessful = false;
            }
        }




        /// <summary>
        /// Returns 32 lowercase hex characters: the MD5 of the string's ASCII bytes, with the
        /// dashes that BitConverter adds removed.
        /// </summary>
        private string hashString(string _value)
        {
            // Initialize the encoder
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            // Encode the string value
            byte[] data = Encoding.ASCII.GetBytes(_value);

            // Calc the hash
            return BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "").ToLower();
        }

    }
}
