/*
 * Saves the on-screen settings to config.xml in the current working directory and loads them back
 * into the same UI controls. Save writes one child element per setting under a single root
 * element. Load parses each element in its own try block. A missing or malformed element therefore
 * leaves that control as it is, except the two mode toggles, which fall back to on. Any failure to
 * open or write the file is swallowed.
 */
using System;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

public class Config
{
    public static void Save()
    {
        try
        {
            XDocument xdoc = new XDocument();
            XElement root = new XElement("root");
            xdoc.Add(root);

            root.Add(new XElement("isKONAMI", Objects.ModeKONAMI.isOn));

            root.Add(new XElement("is1080pMode", Objects.Mode1080p.isOn));

            root.Add(new XElement("ScrollSpeedIndex", Objects.HsDropdown.value));
            root.Add(new XElement("isFreeScrollSpeed", Objects.HsFree.isOn));

            root.Add(new XElement("ScrollSpeed", Objects.HsInputField.text));

            root.Add(new XElement("isReverse", Objects.Reverse.isOn));

            root.Add(new XElement("isLefty", Objects.Lefty.isOn));

            root.Add(new XElement("LaserWidth", Objects.LineWidthSlider.value));
            // NotesThick is written from Properties.NotesThick rather than from the slider, but
            // Load puts it into NotesThickSlider. Guitar.ChangeNotesThick then copies it back into
            // Properties.
            root.Add(new XElement("NotesThick", Properties.NotesThick));

            root.Add(new XElement("isSimple", Objects.Simple.isOn));

            root.Add(new XElement("isRecord", Objects.Record.isOn));
            root.Add(new XElement("IgnoreTime", Objects.IgnoreTimeInputField.text));

            root.Add(new XElement("Transparency", Objects.TransparencySlider.value));
            root.Add(new XElement("ProcessInterval", Objects.ProcessIntervalSlider.value));

            // The path is resolved from the current directory at the moment of saving, so it only
            // matches Load's file if the working directory has not changed.
            xdoc.Save(Path.Combine(Directory.GetCurrentDirectory(), "config.xml"));
        }
        catch
        {
        }
    }

    public static void Load()
    {
        try
        {
            // If the file is missing or is not valid XML, the outer catch returns and no control
            // is touched. If the root element is absent, root is null and every per-setting block
            // fails on its own.
            XDocument xdoc = XDocument.Load(Path.Combine(Directory.GetCurrentDirectory(), "config.xml"));
            XElement root = xdoc.Element("root");

            // A missing element throws on .Value and lands in the catch, which forces the toggle
            // on. Convert.ToBoolean accepts the "true"/"false" text that Save writes.
            try { Objects.ModeKONAMI.isOn = Convert.ToBoolean(root.Element("isKONAMI").Value); }
            catch { Objects.ModeKONAMI.isOn = true; }

            try { Objects.Mode1080p.isOn = Convert.ToBoolean(root.Element("is1080pMode").Value); }
            catch { Objects.Mode1080p.isOn = true; }

            // From here on the catches are empty, so an unreadable value keeps whatever the
            // control held in the scene.
            try { Objects.HsDropdown.value = int.Parse(root.Element("ScrollSpeedIndex").Value); }
            catch { }

            try { Objects.HsFree.isOn = Convert.ToBoolean(root.Element("isFreeScrollSpeed").Value); }
            catch { }

            try { Objects.HsInputField.text = root.Element("ScrollSpeed").Value; }
            catch { }

            try { Objects.Reverse.isOn = Convert.ToBoolean(root.Element("isReverse").Value); }
            catch { }

            try { Objects.Lefty.isOn = Convert.ToBoolean(root.Element("isLefty").Value); }
            catch { }

            try { Objects.LineWidthSlider.value = int.Parse(root.Element("LaserWidth").Value); }
            catch { }
            try { Objects.NotesThickSlider.value = int.Parse(root.Element("NotesThick").Value); }
            catch { }

            try { Objects.Simple.isOn = Convert.ToBoolean(root.Element("isSimple").Value); }
            catch { }

            try { Objects.Record.isOn = Convert.ToBoolean(root.Element("isRecord").Value); }
            catch { }
            try { Objects.IgnoreTimeInputField.text = root.Element("IgnoreTime").Value; }
            catch { }

            try { Objects.TransparencySlider.value = int.Parse(root.Element("Transparency").Value); }
            catch { }
            try { Objects.ProcessIntervalSlider.value = int.Parse(root.Element("ProcessInterval").Value); }
            catch { }
        }
        catch { }
    }
}
