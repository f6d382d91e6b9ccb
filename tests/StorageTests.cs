/*
 * Round-trips a key through AndroidSecondaryStorage in a fresh temp directory named by
 * PERSISTENT_DATA_PATH. It checks that a missing key or an unreadable file gives the default, and
 * that a key with a path separator throws FormatException.
 */
using System;
using System.IO;
using UnityEngine;
using Random = UnityEngine.Random;
using Xunit;

public class StorageTests
{
    [Fact]
    public void KeysRoundTripMissingOrBadGiveDefaultSeparatorThrows()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        AndroidSecondaryStorage.SetKey("score", "mă 7");
        Assert.True(AndroidSecondaryStorage.Exists("score"));
        Assert.Equal("mă 7", AndroidSecondaryStorage.GetKey("score", "none"));
        Assert.False(AndroidSecondaryStorage.Exists("other"));
        Assert.Equal("none", AndroidSecondaryStorage.GetKey("other", "none"));
        Assert.Throws<FormatException>(() => AndroidSecondaryStorage.SetKey("a/b", "x"));
        // The file is named after the key and holds text that is not valid base64, so reading it
        // must fall back to the default rather than throw.
        File.WriteAllText(Path.Combine(dir, "bad"), "not base64!");
        Assert.Equal("none", AndroidSecondaryStorage.GetKey("bad", "none"));
        Directory.Delete(dir, true);
    }
}
