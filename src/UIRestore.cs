/*
 * Copies the save data to and from cloud storage, each time after MyGPGManager.s.requestLogin.
 * Restore asks for confirmation and treats a failed, null or empty load as a failure. Otherwise it
 * writes the bytes with SaveData.saveBytes and calls SaveData.load only when the success box is
 * dismissed. SaveCloud uploads SaveData.loadBytes and reports a result only when useAlram is true.
 */
using UnityEngine;

public class UIRestore : UI {
	private void OnBtnBack() {
		UIManager.s.uiInfo.open();
		close();
	}
	
	private void OnBtnRestore() {
		MyGPGManager.s.requestLogin(delegate() {
			UIMsgBox.show(Strings.s.restore_state_warning, UIMsgBox.TYPE.OK_CANCEL, delegate(UIMsgBox.BTN btn) {
				if (btn == UIMsgBox.BTN.OK) {
					MyCloudManager.s.load(delegate(bool success, byte[] data) {
						if (success == false || data == null || data.Length == 0) {
							UIMsgBox.show(Strings.s.game_menu_FAIL, 1);
						}
						else {
							SaveData.saveBytes(data);
							UIMsgBox.show(Strings.s.state_restored, UIMsgBox.TYPE.OK, delegate(UIMsgBox.BTN btn2) { SaveData.load(); });
						}
					});
				}
			});
		});
	}

	public void OnBtnSave() {
		MyGPGManager.s.requestLogin(delegate() {
			SaveCloud(true);
		});
	}

	public static void SaveCloud(bool useAlram = false) {
		if(MyGPGManager.s.isLoggedIn == false)
			return;

		byte[] data = SaveData.loadBytes();
		MyCloudManager.s.save(data, delegate(bool success, byte[] resData) {
			if(useAlram == false)
				return;

			if(success == true) {
				UIMsgBox.show(Strings.s.state_saved, 1);
			}
			else {
				UIMsgBox.show(Strings.s.game_menu_FAIL, 1);
			}
		});
	}
}
