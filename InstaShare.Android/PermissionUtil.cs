using Android.Content.PM;

namespace InstaShare.Droid
{
    public static class PermissionUtil
    {
        // true when there are results and every permission asked for was granted
        public static bool VerifyPermissions(Permission[] grantResults)
        {
            // Android can deliver an empty result when the request was interrupted. That counts as
            // not granted.
            if (grantResults.Length < 1)
            {
                return false;
            }
            foreach (Permission result in grantResults)
            {
                if (result != Permission.Granted)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
