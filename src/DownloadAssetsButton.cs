/*
 * Click handler that starts downloading the pending asset list.
 */
using UnityEngine;

public class DownloadAssetsButton : MonoBehaviour
{
void OnClick()
{
    DownloadNewAssets.Download();
}
}
