/*
 * Persists and restores the position, size and window state of Windows Forms windows as one small
 * XML file per form, named after Form.Name, in the per-user local application data folder.
 * SaveFormState writes the file, LoadFormState applies it back, and FensterPositionenReset removes
 * these files so windows fall back to their designed layout. Load and save swallow every
 * exception, so a broken or unreadable file simply leaves the form as it is.
 */
using System;
using System.IO;
using System.Xml;
using System.Security;
using System.Windows.Forms;
using System.Drawing;

namespace ImportOpticScore
{
    class HilfsmethodenDialog
    {
        public static void FensterPositionenReset()
        {
            // Deletes every .xml and every .txt file in that folder, not only the ones
            // SaveFormState wrote. A file that cannot be deleted, for instance because it is open,
            // is skipped and the loop continues. Only the deletion is guarded, so an error from
            // Directory.GetFiles reaches the caller.
            string[] dateien = Directory.GetFiles(Application.LocalUserAppDataPath, "*.xml");
            foreach (string datei in dateien)
            {
                try
                {
                    File.Delete(datei);
                }
                catch (Exception)
                {
                }
            }
            dateien = Directory.GetFiles(Application.LocalUserAppDataPath, "*.txt");
            foreach (string datei in dateien)
            {
                try
                {
                    File.Delete(datei);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Fenstereinstellungen anhand einer Beschreibungsdatei auf einem Formular setzen
        /// </summary>
        /// <param name="form">Formular für das die Einstellungen vorgenommen werden sollen</param>
        internal static void LoadFormState(Form form)
        {
            try
            {

                // The null check sits inside the try, so a null form returns quietly and nothing
                // escapes to the caller.
                if (form == null) return;
                string sDateiname = Path.Combine(Application.LocalUserAppDataPath, form.Name + ".xml");

                if (File.Exists(sDateiname))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(sDateiname);
                    if (doc["Form"] != null)
                    {
                        // The manual start position is set before Left and Top so that Windows
                        // Forms uses the stored coordinates instead of placing the form itself.
                        form.StartPosition = FormStartPosition.Manual;
                        XmlNode FormNode = doc["Form"];
                        // Status
                        if (FormNode["WindowState"] != null)
                        {
                            // WindowState is applied first. Enum.Parse accepts the names
                            // SaveFormState writes, such as Maximized, while unknown text throws
                            // and ends the load with Location and Size untouched.
                            form.WindowState =
                                (FormWindowState)Enum.Parse(
                                    typeof(FormWindowState),
                                    FormNode["WindowState"].InnerText
                                );
                        }

                        // Position
                        if (FormNode["Location"] != null)
                        {
                            if (FormNode["Location"]["X"] != null)
                            {
                                // Convert.ToInt32 throws on non-numeric text. Settings already
                                // applied stay, and all later ones are skipped.
                                form.Left = Convert.ToInt32(FormNode["Location"]["X"].InnerText);
                            }
                            if (FormNode["Location"]["Y"] != null)
                            {
                                form.Top = Convert.ToInt32(FormNode["Location"]["Y"].InnerText);
                            }
                        }

                        // Größe
                        if (FormNode["Size"] != null)
                        {
                            // A stored size is applied only to resizable borders, so fixed-size
                            // dialogs keep their designed size even if the file lists one.
                            if (form.FormBorderStyle == FormBorderStyle.Sizable ||
                                form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
                            {
                                if (FormNode["Size"]["Width"] != null)
                                {
                                    form.Width = Convert.ToInt32(FormNode["Size"]["Width"].InnerText);
                                }
                                if (FormNode["Size"]["Height"] != null)
                                {
                                    form.Height = Convert.ToInt32(FormNode["Size"]["Height"].InnerText);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Fenstereinstellungen speichern
        /// </summary>
        /// <param name="form">Formular für das die Einstellungen erstellt werden sollen</param>
        internal static void SaveFormState(Form form)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNode FormNode = doc.AppendChild(doc.CreateElement("Form"));
                Rectangle bounds = form.Bounds;

                // For a maximized or minimized form, Bounds is not the normal window, so
                // RestoreBounds is saved instead. A form maximized from 100,50 at 800x600 stores
                // X=100, Y=50, Width=800, Height=600 and WindowState Maximized.
                if (form.WindowState != FormWindowState.Normal)
                {
                    bounds = form.RestoreBounds;
                }

                // Position
                XmlNode LocationNode = FormNode.AppendChild(doc.CreateElement("Location"));
                LocationNode.AppendChild(doc.CreateElement("X")).InnerText = bounds.X.ToString();
                LocationNode.AppendChild(doc.CreateElement("Y")).InnerText = bounds.Y.ToString();

                // Größe
                XmlNode SizeNode = FormNode.AppendChild(doc.CreateElement("Size"));
                SizeNode.AppendChild(doc.CreateElement("Width")).InnerText = bounds.Width.ToString();
                SizeNode.AppendChild(doc.CreateElement("Height")).InnerText = bounds.Height.ToString();

                // Status
                FormNode.AppendChild(doc.CreateElement("WindowState")).InnerText = form.WindowState.ToString();
                string sDateiname = Path.Combine(Application.LocalUserAppDataPath, form.Name + ".xml");
                
                if (!File.Exists(sDateiname))
                {
                    // Creating the file and disposing the returned stream right away closes its
                    // handle, so doc.Save can open the same path.
                    File.Create(sDateiname).Dispose();
                }
                doc.Save(sDateiname);
            }
            catch (Exception)
            {
            }
        }
    }
}
