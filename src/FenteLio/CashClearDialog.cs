/*
 * A confirm dialog whose Yes button deletes cached client files: every file directly under the
 * client assets path, plus four version CSVs.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FenteLio
{
    public class CashClearDialog : BaseConfirmDialog
    {
        protected override void Awake()
        {
            base.Awake();
            // Because of TopDirectoryOnly, subdirectories are left untouched. The four version
            // CSVs are deleted only when the assets directory exists.
            btnYes.onClick.AddListener(delegate () {
                if (FileManager.DirectoryExists(PathConstant.CLIENT_ASSETS_PATH))
                {
                    var _paths = FileManager.GetFiles(PathConstant.CLIENT_ASSETS_PATH, "*", System.IO.SearchOption.TopDirectoryOnly);
                    foreach (var p in _paths)
                    {
                        FileManager.DeleteFile(p);
                    }
                    FileManager.DeleteFile(PathConstant.CLIENT_CLIENT_VERSION_CSV);
                    FileManager.DeleteFile(PathConstant.CLIENT_CLIENT_RESOURCE_VERSION_CSV);
                    FileManager.DeleteFile(PathConstant.CLIENT_SERVER_VERSION_CSV);
                    FileManager.DeleteFile(PathConstant.CLIENT_SERVER_RESOURCE_VERSION_CSV);
                }
            });
        }
    }
}
