// Stand-in for EncryptedPlayerPrefs: only the key list that DataManager installs.
public static class EncryptedPlayerPrefs {
    public static string[] keys;
}
