/*
 * Round-trip check run in Start: logs a fixed string, its EDCrypt AES-encrypted form and the
 * decryption of that form.
 */
using UnityEngine;

public class SampleCrypt : MonoBehaviour {
    private string planText = "hi hi hi"; //암호화할 문자.

	void Start () {
		Debug.Log( "--------------> 1. " + planText);
		string encrypttdText = EDCrypt.EncryptedAES( planText );
		Debug.Log( "--------------> 2. " + encrypttdText);
		string decrpyttedText = EDCrypt.DecryptedAES( encrypttdText );
		Debug.Log( "--------------> 3. " + decrpyttedText);
	}
}
