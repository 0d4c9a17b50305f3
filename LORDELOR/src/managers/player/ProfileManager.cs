/*
 * Loads and saves one Profile as XML in a folder under Content, either as plain .xml or, when
 * hiddenSerialization is on, as the XML's characters written out as 8-digit binary strings.
 * Neither the serializer nor the initial profile is created here, so a subclass must set both, for
 * instance in initialize, which the constructor calls once the folder exists. Failures while
 * creating the folder, loading or saving are appended to the debug text instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;

using LORDELOR.managers;

namespace LORDELOR.managers.player
{
    public class ProfileManager
    {
        protected XmlSerializer profileSerializer;

        protected Profile profile;
        public Profile CurrentProfile
        {
            get { return profile; }
        }

        protected string profilePath;
        /// <summary>
        /// Hidden files have no extension; the plain XML form adds .xml to this path.
        /// </summary>
        protected string profileFile
        {
            get { return profilePath+"/profile"; }
        }

        /// <summary>
        /// Defaults to the binary-string format.
        /// </summary>
        protected bool hiddenSerialization = true;

        public ProfileManager(string profileFolder)
        {
            profilePath = "Content/"+profileFolder;
            try
            {
                if (!Directory.Exists(profilePath))
                {
                    Directory.CreateDirectory(profilePath);
                }
            }
            catch (Exception e)
            { 
                Manager2D.DebugManager.DebugText += e.Message;
            }
            // Because it is called from the base constructor, an override runs before the
            // subclass's own constructor body.
            initialize();
        }

        public virtual void initialize()
        {
        }

        public virtual void loadProfile()
        {
            if (File.Exists(profileFile + (hiddenSerialization ? "" : ".xml")))
            {
                try
                {
                    if (hiddenSerialization)
                    {
                        List<byte> bytes = new List<byte>();
                        StreamReader streamReader = new StreamReader(profileFile);
                        string codedString = streamReader.ReadToEnd();
                        streamReader.Close();

                        // Every 8 characters form one byte in base 2, so 01000001 becomes 65.
                        for (int i = 0; i < codedString.Length; i+= 8)
                        {
                            bytes.Add(Convert.ToByte(codedString.Substring(i, 8), 2));
                        }

                        // The bytes are decoded as ASCII before the XML is parsed.
                        StringReader stringReader = new StringReader(Encoding.ASCII.GetString(bytes.ToArray()));
                        profile = (Profile)profileSerializer.Deserialize(stringReader);
                    }
                    else
                    {
                        StreamReader streamReader = new StreamReader(profileFile+".xml");
                        try
                        {
                            profile = (Profile)profileSerializer.Deserialize(streamReader);
                        }
                        finally
                        {
                            streamReader.Close();
                        }
                    }
                }
                catch (Exception e)
                {
                    // On failure the previous profile object is kept, and afterLoading below still
                    // runs on it.
                    Manager2D.DebugManager.DebugText += e.Message;
                }
                profile.afterLoading();
            }
            // Runs whether or not a file was found, so a missing or failed load still ends with a
            // name that passes nameIsValid.
            if (!nameIsValid(profile.Name))
            {
                profile.reset();
            }
        }

        public virtual void saveProfile()
        {
            // Lets the profile prepare its fields before they are serialized.
            profile.beforeSaving();
            try
            {
                if (hiddenSerialization)
                {
                    StringBuilder serializedStringBuilder = new StringBuilder();
                    StringWriter stringWriter = new StringWriter(serializedStringBuilder);
                    profileSerializer.Serialize(stringWriter, profile);
                    string codedString = "";
                    foreach (char c in serializedStringBuilder.ToString().ToCharArray())
                    {
                        // Each character becomes its code in base 2, padded to 8 digits, so 'A'
                        // (65) becomes 01000001.
                        codedString += Convert.ToString((int)c, 2).PadLeft(8, '0');
                    }
                    stringWriter.Close();

                    StreamWriter streamWriter = new StreamWriter(profileFile);
                    streamWriter.Write(codedString);
                    streamWriter.Close();
                }
                else
                {
                    StreamWriter streamWriter = new StreamWriter(profileFile+".xml");
                    try
                    {
                        profileSerializer.Serialize(streamWriter, profile);
                    }
                    finally
                    {
                        streamWriter.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Manager2D.DebugManager.DebugText += e.Message;
            }
        }

        public virtual void update(GameTime gameTime)
        {
            // The profile must already be set, since it is used without a null check.
            profile.update(gameTime);
        }

        public virtual bool nameIsValid(string name)
        {
            // Empty names and names longer than MaxNameSize are invalid; a name of exactly
            // MaxNameSize is accepted.
            return name.Length > 0 && name.Length <= Profile.MaxNameSize;
        }
    }
}
