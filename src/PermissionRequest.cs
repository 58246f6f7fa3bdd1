/*
 * Request starts a coroutine that waits 0.2 seconds, asks Android for external-storage write
 * permission, and calls the share manager's SSShare only if granted, otherwise logging the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PermissionRequest : MonoBehaviour {

	public NativeShareManager _nativeShareManager; 
	public UniShare _uniShare;

	public PermissionRequest () {

	}

	public void Request() {


		StartCoroutine(Share());



	}

	IEnumerator Share() {
		yield return new WaitForSeconds(0.2f);
		AndroidRuntimePermissions.Permission result = AndroidRuntimePermissions.RequestPermission("android.permission.WRITE_EXTERNAL_STORAGE");
		// Any result other than Granted skips sharing and only logs the state.
		if (result == AndroidRuntimePermissions.Permission.Granted) {
			
			_nativeShareManager.SSShare();
		} else {
			Debug.Log("Permission state: " + result);
		}
	}
}
