/*
 * A grab bag of static helpers for the UI layer: packing and unpacking colours as integers and hex
 * strings, deep copies through binary serialization, tree check propagation, ODBC data-source and
 * file-type lookups in the Windows registry, embedded resources, MD5 hashes, a text prompt dialog,
 * clipboard export and shell launching. The methods share no state and can be called in any order;
 * the only pairs that call each other are the MD5, PromptText and SetClipboardBase64 overloads,
 * where the file or shorter form forwards to the stream or full form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ECMCommander.UI
{
    public class Utils
    {
        #region native methods
        /// <summary>
        /// Win32 cursor position in screen coordinates.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetCursorPos")]
        internal static extern bool GetCursorPos(out Point lpPoint);

        [DllImport("user32.dll", EntryPoint = "SetCursorPos")]
        internal static extern int SetCursorPos(int x, int y);
        #endregion

        #region methods
        /// <summary>
        /// Deletes only the files directly inside dirName; subdirectories and their contents stay.
        /// </summary>
        public static void CleanDirectory(string dirName)
        {
            string[] files = Directory.GetFiles(dirName);

            for (int i = 0; i < files.Length; ++i)
            {
                try
                {
                    // A file that cannot be deleted is left in place and the loop goes on with the
                    // next one.
                    File.Delete(files[i]);
                } catch {

                }
            }

        }


        /// <summary>
        /// Konvertiert eine Color Variable in eine ganze Zahl im RGB-Format abhängig vom Server-Encoding
        /// Das Server Encoding ist dabei immer Windows
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static int ConvertToRGBInt( Color color ) {
            // Umrechnung von RGB auf Long
            int ci = (int)color.R;
            // Packs red into the high byte: R=0x12, G=0x34, B=0x56 gives 0x123456.
            ci = ( ci << 8) + (int)color.G;
            ci = ( ci << 8) + (int)color.B;

            return ci;            
        }
        /// <summary>
        /// Konvertiert eine Color Variable in eine ganze Zahl im BGR-Format (wie ThumbsUp)
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static int ConvertToRGBIntRev( Color color ) {
            // Umrechnung von RGB auf Long
            int ci = (int)color.B;
            // Same colour packs as 0x563412, red in the low byte.
            ci = ( ci << 8) + (int)color.G;
            ci = ( ci << 8) + (int)color.R;

            return ci;            
        }



        /// <summary>
        /// Konvertiert eine ganze Zahl in eine Color Variable im BGR-Format (wie ThumbsUp) 
        /// Das Server Encoding ist dabei immer Windows
        /// </summary>
        /// <param name="rgb"></param>
        /// <returns></returns>
        public static Color ConvertRGBColorRev( int rgb ) {
            // Reads red from the low byte, so 0x563412 yields R=0x12, G=0x34, B=0x56, reversing
            // ConvertToRGBIntRev; alpha is always 255.
            int iBlau = ((rgb >> 16) & 0xFF);
            int iGruen = ((rgb >> 8) & 0xFF);
            int iRot = ( rgb & 0xFF);
	        return Color.FromArgb( 255, iRot, iGruen, iBlau);
        }

        /// <summary>
        /// Konvertiert eine ganze Zahl in eine Color Variable im BGR-Format
        /// Das Server Encoding ist dabei immer Windows
        /// </summary>
        /// <param name="rgb"></param>
        /// <returns></returns>
        public static Color ConvertRGBColor( int rgb ) {
            // Decodes with the same byte layout as ConvertRGBColorRev: low byte red, third byte
            // blue.
            int iBlau = ((rgb >> 16) & 0xFF);
            int iGruen = ((rgb >> 8) & 0xFF);
            int iRot = ( rgb & 0xFF);
	        return Color.FromArgb( 255, iRot, iGruen, iBlau );
        }


        /// <summary>
        /// Color in einen RGB Hex-String umwandeln
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static string ConvertToRGB( Color color ) {
            // ToArgb puts alpha in the top byte, which the masks below drop.
            var rgb = color.ToArgb();
            int iRot = ((rgb >> 16) & 0xFF);
            int iGruen = ((rgb >> 8) & 0xFF);
            int iBlau = (rgb & 0xFF);
            // Two uppercase hex digits per channel, e.g. R=255, G=128, B=0 gives "FF8000".
            return string.Format( "{0:X2}{1:X2}{2:X2}", iRot, iGruen, iBlau );
        }

        /// <summary>
        /// The whole object graph must be serializable, otherwise Serialize throws and nothing is
        /// returned.
        /// </summary>
        public static object CloneObject(object graph)
        {
            // Serialisierung als Deep Copy verwenden
            MemoryStream ms = new MemoryStream();
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            object target = null;

            bf.Serialize(ms, graph);
            // Rewinding is required so Deserialize reads from the start of what was just written.
            ms.Position = 0;

            target = bf.Deserialize(ms);
            ms.Close();
            return target;
        }

        /// <summary>
        /// Recursive function to check-unckeck the node and it's children nodes.
        /// </summary>
        /// <param name="parentNode">Parent Node</param>
        /// <param name="checkflag">Flag to check children nodes.</param>
        public static void CheckChildrenNodes(TreeNode parentNode, bool checkflag)
        {
            // Only descendants are changed; parentNode's own check state is left alone.
            foreach (TreeNode node in parentNode.Nodes)
            {
                node.Checked = checkflag;

                if (node.Nodes.Count > 0)
                {
                    CheckChildrenNodes(node, checkflag);
                }
            }
        }

        /// <summary>
        /// Linear scan that stops at the first match; a null array throws.
        /// </summary>
        public static bool ContainsElement(int[] intArray, int value)
        {
            bool blnReturn = false;
            for (int counter = 0; counter < intArray.Length; counter++)
            {
                if (intArray[counter] == value)
                {
                    blnReturn = true;
                    break;
                }
            }
            return blnReturn;
        }

        public static string[] GetDataSourceNames()
        {
            string datasourceBaseKey = "SOFTWARE\\ODBC\\ODBC.INI";
            // The current user's sources come first, then machine-wide ones.
            Microsoft.Win32.RegistryKey[] keyRoots = new Microsoft.Win32.RegistryKey[] { Microsoft.Win32.Registry.CurrentUser, Microsoft.Win32.Registry.LocalMachine };
            List<string> dataSources = new System.Collections.Generic.List<string>();

            for ( int j = 0; j < keyRoots.Length; j++ ) {
                Microsoft.Win32.RegistryKey baseKey = keyRoots[j].OpenSubKey( datasourceBaseKey );
                if ( baseKey == null )
                    continue;
                string[] keyNames = baseKey.GetSubKeyNames();
                // A name defined under both roots is listed once.
                for ( int i = 0; i < keyNames.Length; ++i )
                    if ( !dataSources.Contains( keyNames[i] ) )
                        dataSources.Add( keyNames[i] );
                baseKey.Close();
            }
            // The result is alphabetical whatever order the registry returned.
            dataSources.Sort();

            return dataSources.ToArray();
        }

        /// <summary>
        /// Ermittelt anhand der Registry-Einträge die lesbare Bezeichung des Dateityps
        /// </summary>
        /// <param name="ext"></param>
        /// <returns></returns>
        public static string GetFileTypeDescription( string ext )
        {
            // Accepts "pdf" or ".pdf"; both become ".pdf".
            if ( !ext.StartsWith( "." ) )
                ext = "." + ext;
            // Fallback text used whenever the registry gives nothing, e.g. "Unbekannter Dateityp
            // PDF".
            string desc = "Unbekannter Dateityp " + ext.Substring( 1 ).ToUpper();

            try {
                // First hop: the extension key's default value names the file class.
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey( ext );
                if ( rk != null ) {
                    string key = (string)rk.GetValue( "" );
                    rk.Close();

                    // Second hop: that class key's default value is the readable description; if
                    // it is empty the class name itself is returned.
                    rk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey( key );
                    if ( rk != null ) {
                        string type = (string)rk.GetValue( "" );
                        rk.Close();
                        if ( string.IsNullOrEmpty( type ) )
                            desc = key;
                        else
                            desc = type;
                    }
                }
            } catch ( Exception ) { }
            return desc;
        }

        public static Stream GetResourceStream(string resName)
        {
            // Resource names are prefixed with the entry assembly's name, so "logo.png" in
            // assembly App is looked up as "App.logo.png".
            string sAssemblyName = Assembly.GetEntryAssembly().GetName().Name;
            string sResName = string.Format("{0}.{1}", sAssemblyName, resName);
            // Null if no resource of that name exists.
            Stream stm = Assembly.GetEntryAssembly().GetManifestResourceStream(sResName);
            return stm;
        }

        public static bool IsEmptyString(string svalue)
        {
            bool blnReturn = false;
            if (string.IsNullOrEmpty( svalue ) )
                blnReturn = true;
            return blnReturn;
        }

        public static bool IsNumeric(string svalue)
        {
            bool blnIsNumeric = true;

            // Only ASCII digits count, so signs, decimal points and spaces make it false; an empty
            // string gives true and null throws.
            for (int counter = 0; counter < svalue.Length; counter++)
            {
                if (svalue[counter] >= '0' && svalue[counter] <= '9')
                {
                }
                else
                {
                    blnIsNumeric = false;
                    break;
                }
            }
            return blnIsNumeric;
        }

        public static string MD5(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                // The file stream is closed once the hash is computed.
                return Utils.MD5(fs);
            }

        }

        public static string MD5(Stream stm)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5CSP = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] hashValue = md5CSP.ComputeHash(stm);

            // Hashwert in einen String umwandeln
            string sMD5 = string.Empty;
            // Lowercase hex without separators, 32 characters for the 16-byte hash.
            sMD5 = BitConverter.ToString(hashValue).Replace("-", "").ToLower();

            // den aus dem Hashgenerierten String zurück geben
            return sMD5;
        }


        public static string PromptText( string prompt, string caption ) {
            // Starts the prompt with an empty input field.
            return Utils.PromptText(prompt, caption, "");
        }

        public static string PromptText( string prompt, string caption, string def )
        {
            string sOutValue = null;
            using (FormPrompt fp = new FormPrompt())
            {
                fp.PromptCaption = prompt;
                fp.PromptText = def;
                fp.Text = caption;
                // Null means the dialog was cancelled, as opposed to an empty string entered and
                // confirmed.
                if (fp.ShowDialog() == DialogResult.OK)
                {
                    sOutValue = fp.PromptText;
                }
            }
            return sOutValue;
        }

        public static void SetClipboardBase64(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                SetClipboardBase64(fs);
        }

        public static void SetClipboardBase64(Stream stm)
        {
            // Buffers the stream as one array of Length bytes, so the stream must report its
            // length.
            byte[] data = new byte[stm.Length];
            stm.Read(data, 0, data.Length);
            // Puts the data on the clipboard as Base64 text.
            Clipboard.SetDataObject(Convert.ToBase64String(data));
        }

        public static void ShellExecute(string fileName)
        {
            using (System.Diagnostics.Process pssh = new System.Diagnostics.Process())
            {
                pssh.StartInfo.FileName = fileName;
                // Shell execution lets a document or link open in its associated application;
                // disposing the Process object afterwards releases only the handle, not the
                // started program.
                pssh.StartInfo.UseShellExecute = true;
                pssh.Start();
            }
        }
        #endregion
    }
}
