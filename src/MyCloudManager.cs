/*
 * Saves and loads byte arrays in GoogleCloudManager slots, storing them as the UTF-8 bytes of
 * their Base64 text and reversing that on load. Awake registers the event handlers, and save and
 * load each put their callback in the shared cb field before starting a request. The next loaded,
 * resolved or updated state event decodes its data and passes it, with the success flag, to
 * whichever callback was stored last. Conflicts are resolved by handing back the event's own state
 * data and resolved version.
 */
using UnityEngine;

public class MyCloudManager : MonoBehaviour {
	public static MyCloudManager s;
	
	public System.Action<bool, byte[]> cb;
	
	void Awake() {
		s = this;
		
		//Events
		Singletone<GoogleCloudManager>.instance.addEventListener ("all_states_loaded", OnAllLoaded);
		Singletone<GoogleCloudManager>.instance.addEventListener ("state_loaded", OnStateUpdated);
		Singletone<GoogleCloudManager>.instance.addEventListener ("state_resolved", OnStateUpdated);
		Singletone<GoogleCloudManager>.instance.addEventListener ("state_updated", OnStateUpdated);
		Singletone<GoogleCloudManager>.instance.addEventListener ("state_conflict", OnStateConflict);
	}
	
	public static string Base64Encode(byte[] arr){
        return System.Convert.ToBase64String(arr);
    }

    public static byte[] Base64Decode(string src){
        return System.Convert.FromBase64String(src);
    }

	public void save(byte[] data, System.Action<bool, byte[]> cbSave, int slot=0) {
		cb = cbSave;

		// Null or empty data sends nothing and cb is not called; otherwise 3 bytes, for example,
		// become 4 Base64 characters and so 4 stored bytes.
		if(data != null && data.Length > 0) {
			UIMsgBox.show(Strings.s.connecting, 1);
			
			var encoder = new System.Text.UTF8Encoding();
			data = encoder.GetBytes(Base64Encode(data));
			
			
			Debug.Log("len:"+data.Length);
			Singletone<GoogleCloudManager>.instance.updateState(slot, data);
		}
	}
	
	public void load(System.Action<bool, byte[]> cbLoad, int slot=0) {
		cb = cbLoad;
		UIMsgBox.show(Strings.s.connecting, 1);
		Singletone<GoogleCloudManager>.instance.loadState(slot);
	}
	
	private void OnStateConflict(CEvent e) {
		GoogleCloudResult result = e.data as GoogleCloudResult;
		AndroidNative.showMessage ("OnStateConflict", result.message +"\n State ID: "+ result.stateKey + "\n State Data: " + result.stateData + "\n State Conflict: " + result.serverConflictData + "\n State resolve: " + result.resolvedVersion);
		//Fields:
		//stateKey - key of state
		//stateData - data of state
		//serverConflictData - state version conflict
		//resolvedVersion - state resolved version       
		Singletone<GoogleCloudManager>.instance.resolveState (result.stateKey, result.stateData, result.resolvedVersion);
	}
	
	private void OnStateUpdated(CEvent e) {
		UIMsgBox.closeWindow();
		GoogleCloudResult result = e.data as GoogleCloudResult;
		var encoder = new System.Text.UTF8Encoding();
		// This reverses save: the bytes are read as UTF-8 text, then Base64-decoded back to the
		// original array.
		byte[] data = Base64Decode(encoder.GetString(result.stateData));

		cb (result.isSuccess, data);
	}
	
	private void OnAllLoaded(CEvent e) {
		GoogleCloudResult result = e.data as GoogleCloudResult;
		
		
		AndroidNative.showMessage ("OnAllLoaded", result.message + "\nTotal states: " + Singletone<GoogleCloudManager>.instance.states.Count);
	}
	
	private void OnStateDeleted(CEvent e) {
		Singletone<GoogleCloudManager>.instance.removeEventListener ("key_deleted", OnStateDeleted);
		GoogleCloudResult result = e.data as GoogleCloudResult;
		AndroidNative.showMessage ("OnKeyDeleted", result.message + "\n for state key: " + result.stateKey.ToString());
	}
}
