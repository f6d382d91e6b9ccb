using System;
using System.IO;
using System.Text.RegularExpressions;
using EduUtils.Common;
using UnityEngine;

// AndroidSecondaryStorage is a Utility class to work with a custom internal storage, valid only for
// the android platform and on private-inner scope of our library. TO UTILIZE ESSES FUNCTIONS please
// # ALWAYS # give them a name or a key from the NamedKeysOptions file.
//
// The idea is to function mainly as a namespace, hence why is this a static class: a bunch
// of functions that does not require an instanciation of something
public static class AndroidSecondaryStorage
{

    #region PRIVATE

    // GetStoragePath returns the path to the inner app storage
    private static string GetStoragePath()
    {
        return Application.persistentDataPath;
    }

    #endregion
    #region PUBLIC

    // SetKey will create a file on android inner storage with the name given as a key
    // this file will expect a text as an input. Remember to declare ALWAYS the entire
    // path to your key.
    public static void SetKey(string name, string value)
    {
        // Validate the name parameter
        var validName = name.Trim().Replace(' ', '_');
        // Path separators fail this check, so every key is a file directly under
        // persistentDataPath.
        if (!IsAlphanumeric(validName))
        {
            // Handle the error: Throw an exception with a meaningful message.
            throw new FormatException($"The key name '{validName}' contains non-alphanumeric characters. It must only contain A-Z, a-z, 0-9.");
        }
        
        var path = Path.Combine(GetStoragePath(), validName);

        // The file holds the Base64 form of the value, and GetKey reverses it.
        var encoded = StringUtils.Base64Encode(value);
        
        try
        {
            // Ensure the directory exists before writing to the file
            var directory = Path.GetDirectoryName(path);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            File.WriteAllText(path, encoded);
        }
        catch (IOException e)
        {
            // Only IOException is logged here. Other exceptions, such as access denied, reach the
            // caller.
            Debug.LogError($"Failed to write file {path}: {e.Message}");
        }
    }

    // GetKey will read the a file on android inner storage with the name given as a key
    // this file will return a text as an output. Remember to declare ALWAYS the entire
    // path to your key.
    //
    // The default value might help by outputting nothing other than a "default value" if you don't
    // know exactly what you are trying to fetch.
    public static string GetKey(string name, string defaultValue)
    {
        // Validate the name parameter
        var validName = name.Trim().Replace(' ', '_');
        if (!IsAlphanumeric(validName))
        {
            // Handle the error: Throw an exception with a meaningful message.
            throw new FormatException($"The key name '{validName}' contains non-alphanumeric characters. It must only contain A-Z, a-z, 0-9.");
        }

        var path = Path.Combine(GetStoragePath(), validName);
        // A missing file, a read error or bad Base64 all return defaultValue.
        if (File.Exists(path))
        {
            try
            {
                var encoded = System.IO.File.ReadAllText(path);
                var decoded = StringUtils.Base64Decode(encoded);
                return decoded;
            }
            catch (IOException e)
            {
                // Handle file read exception (e.g., file not found or access issues)
                Debug.LogError($"Failed to read file {path}: {e.Message}");
            }
            catch (FormatException e)
            {
                // Handle Base64 decoding exception (e.g., invalid Base64 format)
                Debug.LogError($"Failed to decode Base64 content from {path}: {e.Message}");
            }
        }
        
        return defaultValue;
    }

    /// <summary>
    /// Underscore and hyphen also pass. An empty string fails because of the '+'.
    /// </summary>
    public static bool IsAlphanumeric(string input)
    {
        // This pattern allows alphanumeric characters (a-z, A-Z, 0-9), underscore '_', and hyphen '-'.
        // Do not remove the fucking underscore.
        var pattern = @"^[a-zA-Z0-9_-]+$";
        return Regex.IsMatch(input, pattern);
    }

    // Convenience function to check if a key already exists.
    public static bool Exists(string name)
    {
        // Validate the name parameter
        var validName = name.Trim().Replace(' ', '_');
        // The same normalization as SetKey and GetKey keeps this check in step with them.
        if (!IsAlphanumeric(validName))
        {
            // Handle the error: Throw an exception with a meaningful message.
            throw new FormatException($"The key name '{name}' contains non-alphanumeric characters. It must only contain A-Z, a-z, 0-9.");
        }

        var path = Path.Combine(GetStoragePath(), validName);
        return File.Exists(path);
    }

    #endregion

}
