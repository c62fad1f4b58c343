// Stand-in for the iOS photo picker plugin (ImagePicker): plain, no device picks or saves a photo.
/// <summary>
/// On iOS the native picker saves the chosen photo as a JPG at the target photo path and reports
/// it here. There is no photo library, so no save ever finishes.
/// </summary>
public class ImagePicker
{
    public static bool IsSaveImageJPGFinish()
    {
        return false;
    }
}
