/*
 * Resolves the folder where received files are stored and obtains storage permission first.
 * getTargetPath returns the user's Target_file_path when one is set. Otherwise it uses the mount
 * points that getAllStorageMountPoints caches in Global, preferring the SD card over internal
 * storage, and creates an "InstaShare" subfolder there. RequestPermissionAsync either completes at
 * once or shows the system permission dialog. The activity must forward the dialog result to the
 * static OnRequestPermissionsResult, which completes the awaited task.
 */
using System.IO;
using System.Threading.Tasks;

using Android;
using Android.Content;
using Android.Runtime;
using AndroidX.Core.Content;
using InstaShare.Services;

using Acr.UserDialogs;
using InstaShare.Models;
using InstaShare.Droid;

using Java.IO;
using Android.Content.PM;

namespace InstaShare.Droid.Service
{
    public class StorageService : IStorageService
    {
        /// <summary>
        /// Request code passed to the permission dialog; OnRequestPermissionsResult ignores results
        /// carrying any other code.
        /// </summary>
        public const int RequestStorage = 1354;
        /// <summary>
        /// Shared between the instance request and the static result callback. Each
        /// RequestPermissionAsync call replaces it, so only the latest waiting call receives the
        /// dialog result.
        /// </summary>
        static TaskCompletionSource<bool> storagePermissionTcs;
        Global v_global;
        public StorageService()
        {
            
        }

        public async Task<string> getTargetPath()
        {
            v_global= Global.getInstance();
            if (string.IsNullOrEmpty(v_global.Target_file_path))
            {
                string path = string.Empty;
                // Mount points are discovered only while the internal path is still unknown. After
                // that, both branches choose sd_card_path when set, else internal_storage_path.
                if (string.IsNullOrEmpty(v_global.internal_storage_path))
                {
                    await getAllStorageMountPoints();
                    if (string.IsNullOrEmpty(v_global.sd_card_path))
                    {
                        path = v_global.internal_storage_path;
                    }
                    else
                    {
                        path = v_global.sd_card_path;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(v_global.sd_card_path))
                    {
                        path = v_global.internal_storage_path;
                    }
                    else
                    {
                        path = v_global.sd_card_path;
                    }
                }

                if (!string.IsNullOrEmpty(path) && !Directory.Exists(System.IO.Path.Combine(path, "InstaShare")))
                {
                    Directory.CreateDirectory(System.IO.Path.Combine(path, "InstaShare"));
                }
                
                // Returns null when neither storage path is known, for example when permission was
                // denied and no mount points were found. Otherwise it returns path/InstaShare,
                // which the lines above have just created if needed.
                return string.IsNullOrEmpty(path) ? null : System.IO.Path.Combine(path, "InstaShare");
            }
            else
            {
                return v_global.Target_file_path;
            }
        }

        public async Task getAllStorageMountPoints()
        {
            v_global = Global.getInstance();
            System.Collections.Generic.List<string> mount_points = new System.Collections.Generic.List<string>();
            if (await RequestPermissionAsync())
            {
                Java.IO.File[] externalFilesDirs = ContextCompat.GetExternalFilesDirs(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext, null);
                foreach (Java.IO.File file in externalFilesDirs)
                {
                    if (file != null)
                    {
                        var path = file.AbsolutePath;
                        // Cuts an app-specific folder such as
                        // /storage/emulated/0/Android/data/<package>/files down to
                        // /storage/emulated/0. A path without "/Android/data/" makes IndexOf
                        // return -1, and Substring then throws ArgumentOutOfRangeException.
                        var mountPoint = path.Substring(0, path.IndexOf("/Android/data/")); //mounting path
                        mount_points.Add(mountPoint);
                    }
                }
            }
            v_global.mount_points = mount_points;
            // A mount point whose last segment is "0" is taken as internal storage and any other
            // as the SD card; if several qualify, the last one wins. When permission is denied the
            // list is empty and both cached paths keep their earlier values.
            foreach (var mount_point in mount_points)
            {
                if (System.IO.Path.GetFileName(mount_point) == "0")
                { 
                    v_global.internal_storage_path = mount_point;
                }
                else
                {
                    v_global.sd_card_path = mount_point;
                }
            }
        }

        /// <summary>
        /// async void, so RequestPermissionAsync does not wait for it. The rationale alert is shown
        /// first when Android asks for one, then the system dialog opens, and its result arrives
        /// later through OnRequestPermissionsResult.
        /// </summary>
        async void RequestMediaPermissions()
        {
            if (AndroidX.Core.App.ActivityCompat.ShouldShowRequestPermissionRationale(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, Manifest.Permission.WriteExternalStorage))
            {
                // Provide an additional rationale to the user if the permission was not granted
                // and the user would benefit from additional context for the use of the permission.
                await UserDialogs.Instance.AlertAsync(
                    "Media Permission",
                    "This action requires external storafge permission",
                    "Ok");
            }
            AndroidX.Core.App.ActivityCompat.RequestPermissions(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, new string[]
            {
            Manifest.Permission.WriteExternalStorage,
            Manifest.Permission.ReadExternalStorage
            }, RequestStorage);
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == RequestStorage)
            {
                if (PermissionUtil.VerifyPermissions(grantResults))
                {
                    // TrySetResult ignores a second result for the same request instead of
                    // throwing.
                    storagePermissionTcs.TrySetResult(true);
                }
                else
                {
                    storagePermissionTcs.TrySetResult(false);
                }
            }
        }

        public async Task<bool> RequestPermissionAsync()
        {
            storagePermissionTcs = new TaskCompletionSource<bool>();

            // Only WriteExternalStorage is checked; when it is already granted, the task completes
            // at once without showing any dialog.
            if (ContextCompat.CheckSelfPermission(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                RequestMediaPermissions();
            else
                storagePermissionTcs.TrySetResult(true);
            return await storagePermissionTcs.Task;
        }
    }
}
