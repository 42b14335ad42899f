// Stand-in for the NativeShare plug-in (the phone's share sheet); not the real thing.
// Share prints the file, subject and text it would hand over; the file must exist.
using System.IO;
using UnityEngine;

public class NativeShare
{
    string file;
    string subject;
    string text;

    public NativeShare AddFile(string path)
    {
        file = path;
        return this;
    }

    public NativeShare SetSubject(string s)
    {
        subject = s;
        return this;
    }

    public NativeShare SetText(string t)
    {
        text = t;
        return this;
    }

    public void Share()
    {
        if (!File.Exists(file))
            throw new FileNotFoundException("NativeShare: no file to share", file);
        Debug.Log("[NativeShare] share sheet gets file " + file + ", subject \"" + subject + "\", text \"" + text + "\"");
    }
}
