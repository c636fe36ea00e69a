/*
 * Reads a key=value text file and returns typed values by key. The constructor loads all lines as
 * UTF-8. Read scans those lines for the key, strips quotes and converts the text to T. It falls
 * back to the caller's default when the key is absent or the scan fails.
 */
using System;
using System.IO;

using UnityEngine;

public class Config
{
    private string[] ConfigContent;

    public string ConfigFile { get; set; }

    public Config(string config)
    {
        ConfigFile = config;

        // If the file is missing, ConfigContent stays null, so every Read ends in the catch block
        // and returns its default.
        if (File.Exists(config) == false)
        {
            Debug.Log(config + " doesn't exist!");
            return;
        }

        ConfigContent = File.ReadAllLines(config, System.Text.Encoding.UTF8);
    }

    public T Read<T>(string name, T value, bool hex = false)
    {
        // s stays null unless a line matches, and l counts the lines scanned for the error
        // message.
        string s = null;
        int l = 0;

        try
        {
            foreach (string line in ConfigContent)
            {
                // A line without '=' has no split[1], which throws. The catch ends the scan there,
                // and any match found earlier is still used.
                string[] split = line.Split(new char[1] { '=' }, 2);

                // The match is a case-insensitive comparison of the whole key, so
                // "Client.API_Port" does not match "Client.API_PortX". The last matching line wins.
                if (split[0].Trim().Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    if (split[1].Trim() == "")
                    {
                        // An empty value is replaced by the default's text, which is then
                        // converted back to T.
                        s = value.ToString();
                    }
                    else
                    {
                        // A value containing '=' keeps all of the text after the first '='.
                        s = split[1].Replace("\"", "").Trim();
                    }
                }

                l++;
            }
        }
        catch
        {
            Debug.Log("Error in " + ConfigFile + " in line " + l);
        }

        if (s == null)
        {
            return value;
        }

        if (hex)
        {
            // Example: "1F" is parsed as 31 and then converted to T.
            return (T)Convert.ChangeType(Convert.ToInt32(s, 16), typeof(T));
        }

        if (typeof(T) == typeof(bool))
        {
            // "0", "1", "true" and "false" map directly. Other text returns the default.
            if (s == "0")
            {
                return (T)Convert.ChangeType(false, typeof(T));
            }
            else if (s == "1")
            {
                return (T)Convert.ChangeType(true, typeof(T));
            }
            else if (bool.TryParse(s, out bool parsed))
            {
                return (T)Convert.ChangeType(parsed, typeof(T));
            }
            else
            {
                Debug.Log("Error in " + ConfigFile + " in line " + l);
                Debug.Log("Use default value for boolean config option: " + name + ". Default: " + value);
                return value;
            }
        }

        // Text that does not convert to T throws here, outside the try, so the exception reaches
        // the caller.
        return (T)Convert.ChangeType(s, typeof(T));
    }
}
