/*
 * Holds a list of slash-normalized asset paths plus a default path, and derives directory,
 * file-name and project-relative forms from that default; instances sort by file name without
 * extension.
 */
using UnityEngine;
using System.IO;

public class ResourceViewGroupData : System.IComparable
{
    public int selectIndexInEditor;
    
    private System.Collections.Generic.List<string> paths = new System.Collections.Generic.List<string>();
    /// <summary>
    /// Empty means unset; the first path added fills it.
    /// </summary>
    private string defaultPath = string.Empty;
    
    public void AddPath(string path)
    {
        // Backslashes become forward slashes, so "a\b.png" and "a/b.png" count as the same path.
        path = path.Replace("\\", "/");
        if ( HasPath(path) )
        {
            Debug.LogError("已存在：" + path);
            return;
        }
        
        if ( defaultPath == string.Empty )
        {
            defaultPath = path;
        }
        
        paths.Add(path);
    }
    
    bool HasPath(string path)
    {
        for ( int i = 0 ; i < paths.Count ; i++ )
        {
            // Substring test: once "x/y/z.png" is stored, adding "x/y" is rejected too.
            if ( paths[i].IndexOf(path) != -1 )
            {
                return true;
            }
        }
        
        return false;
    }
    
    public void Clear()
    {
        // The default path is kept.
        paths.Clear();
    }
    
    public string GetPath(int index)
    {
        // An index at or past Count yields an empty string.
        if ( index >= paths.Count )
            return string.Empty;
        
        return paths[index];
    }
    
    public void RemoveAt(int index)
    {
        if ( index < paths.Count )
            paths.RemoveAt(index);
    }

    public int Count
    {
        get { return paths.Count; }
    }
    
    public string DefaultPath
    {
        get
        {
            // With no default set, the first non-empty stored path stands in.
            if ( defaultPath.Length == 0 && paths.Count > 0 )
            {
                for ( int i = 0 ; i < paths.Count ; i++ )
                {
                    if ( paths[i] != null && paths[i].Length > 0 )
                    {
                        return paths[i];
                    }
                }
            }
            
            return defaultPath;
        }
        
        set
        {
            defaultPath = value;
        }
    }
    
    public string PathWithoutExtend { get { return Path.GetDirectoryName(DefaultPath) + "/" + FileNameWithoutExtend; } }
    /// <summary>
    /// Drops the text before the first "Assets", so "C:/p/Assets/x.png" gives "Assets/x.png".
    /// </summary>
    public string ProjectPath { get { return DefaultPath.Substring(DefaultPath.IndexOf("Assets")); } }
    public string FileName { get { return Path.GetFileName(DefaultPath); } }
    /// <summary>
    /// Cuts at the last dot, so "a.b.png" gives "a.b".
    /// </summary>
    public string FileNameWithoutExtend { get { return FileName.Substring(0, FileName.LastIndexOf('.'));} }
    
    public int CompareTo(object other)
    {
        return FileNameWithoutExtend.CompareTo( (other as ResourceViewGroupData).FileNameWithoutExtend );
    }
}
