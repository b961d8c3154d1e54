// Stand-in for the Everyplay video recording SDK: says recording is supported and records the calls. See README.md.
using System.Collections.Generic;

/// <summary>Video recording without video: tracks whether it is recording and keeps every call in <see cref="Calls"/> and the metadata in <see cref="Metadata"/>.</summary>
public static class Everyplay
{
    /// <summary>The calls made, e.g. "StartRecording", "ShowSharingModal".</summary>
    public static readonly List<string> Calls = new List<string>();

    /// <summary>The metadata attached to the recording.</summary>
    public static readonly Dictionary<string, object> Metadata = new Dictionary<string, object>();

    private static bool _recording;

    public static bool NotSupportedDevice
    {
        get { return false; }
    }

    public static bool IsRecordingSupported()
    {
        return true;
    }

    public static bool IsRecording()
    {
        return _recording;
    }

    public static void SetDisableSingleCoreDevices(bool disable)
    {
        Calls.Add("SetDisableSingleCoreDevices " + disable);
    }

    public static void StartRecording()
    {
        _recording = true;
        Calls.Add("StartRecording");
    }

    public static void StopRecording()
    {
        _recording = false;
        Calls.Add("StopRecording");
    }

    public static void SetMetadata(string key, object value)
    {
        Metadata[key] = value;
        Calls.Add("SetMetadata " + key);
    }

    /// <summary>Would open the share dialog for the last recording.</summary>
    public static void ShowSharingModal()
    {
        Calls.Add("ShowSharingModal");
    }
}
