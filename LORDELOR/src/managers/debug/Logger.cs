/*
 * Collects timestamped log lines in memory and, on save, appends them to a file as one HTML page
 * with each line colored by its severity. Each buffered line begins with the level's digit, which
 * getHtml strips off again to choose the color, so this encoding ties addLineToLog and getHtml
 * together. File writes happen only while Manager2D.DebugManager.WriteLogToFile is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using LORDELOR.managers.debug;

namespace LORDELOR.managers.debug
{
    public class Logger
    {
        public enum Level { DEBUG = 0, INFO = 1, WARNING = 2, ERROR = 3 };
        /// <summary>
        /// Indexed by the numeric Level value, so its order must match the enum.
        /// </summary>
        private static string[] levelColors = new string[] { "#7c2482", "#000000", "#c99812", "#c70000" };
  
        private string FileName;
        public string SavePath;

        private List<String> lines = new List<String>();

        public Logger(string fileName, string savePath)
        {
            initialize(fileName, savePath, false);
        }

        public Logger(string fileName, string savePath, Boolean clearLastFile)
        {
            initialize(fileName, savePath, clearLastFile);
        }

        private void initialize(string fileName, string savePath, Boolean clearLastFile)
        {
            this.FileName = fileName;
            this.SavePath = savePath;

            if (clearLastFile)
                clearFile();
        }

        public void addLineToLog(Level level, string text)
        {
            // The level number (0 to 3) is the first character, and getHtml reads only that one
            // character. Time parts are not zero-padded, so 9:05:03.007 is written as 9:5:3:7.
            lines.Add(((int)level) + "" + DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second + ":" + DateTime.Now.Millisecond + ": " + text + "\r\n");
        }

        public void clearFile()
        {
            if (Manager2D.DebugManager.WriteLogToFile)
            {
                // The path is SavePath and FileName joined with no separator, so SavePath needs
                // its trailing one. FileMode.Create truncates an existing file.
                StreamWriter _streamWriter = new StreamWriter(new FileStream(SavePath + FileName, FileMode.Create, FileAccess.Write));
                _streamWriter.Write("");
                _streamWriter.Close();
            }
        }

        public void save()
        {
            if (Manager2D.DebugManager.WriteLogToFile)
            {
                // Opens in append mode, so each save adds a further complete html document after
                // the earlier ones.
                StreamWriter _streamWriter = new StreamWriter(new FileStream(SavePath + FileName, FileMode.Append, FileAccess.Write));
                _streamWriter.WriteLine(getHtml());
                _streamWriter.Close();

                // Lines are cleared only when writing is enabled; otherwise they keep accumulating
                // in memory.
                lines.Clear();
            }

        }

        private string getHtml()
        {
            String html = "<html><head><title=\"Logfile\"></head><body><h1>Logfile (" + DateTime.Now.ToString() + ")</h1>";

            foreach (String line in lines)
            {
                if (line.Length > 0)
                {
                    Char _level = line[0];
                    int level = Convert.ToInt32(_level.ToString());

                    // Drops the level digit, keeping the timestamp and the text with its trailing
                    // CRLF.
                    String text = line.Substring(1, line.Length - 1);
                    html += "<span style=\"font-size: 14pt; font-family: verdana; color: " + levelColors[level] + "\">" + text + "</span></br>";
                }
            }

            html += "</body></html>";

            return html;
        }
    }
}
