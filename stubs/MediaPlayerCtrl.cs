// Stand-in for the video player plug-in's MediaPlayerCtrl, not the plug-in: no video plays; a run can
// read that it was stopped.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public bool stopped;
    public void Stop() => stopped = true;
}
