// Stand-in for the native share sheet plugin (NativeShare): it records what it is asked to share.
using System.Collections.Generic;

public class NativeShare
{
    /// <summary>The files of every share sheet opened so far.</summary>
    public static readonly List<string> Shared = new List<string>();

    readonly List<string> files = new List<string>();

    public NativeShare AddFile(string path) { files.Add(path); return this; }
    public void Share() { Shared.AddRange(files); }
}
