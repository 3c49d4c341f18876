/*
 * Reads, adds or updates, and removes appSettings entries in the running executable's
 * configuration file, logging configuration errors instead of throwing them. Both writers open the
 * file, change the settings collection, save only the modified parts and then refresh the cached
 * section, so the next GetVaule call sees the change.
 */
using System.Configuration;
using NLog;

namespace ElraRex.Utils;

public static class ConfigUtils
{
    public static string GetVaule(string key)
    {
        try
        {
            // A missing key gives null, which is the same value returned when reading fails.
            return ConfigurationManager.AppSettings[key];
        }
        catch (ConfigurationErrorsException ex)
        {
            log.Error("读取配置文件时出错: " + ex.Message);
            return null;
        }
    }

    public static void SetVaule(string key, string value)
    {
        try
        {
            var configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var settings = configuration.AppSettings.Settings;

            // An existing key is updated in place, so Add is never called for a key that is
            // already there.
            if (settings[key] == null)
            {
                settings.Add(key, value);
            }
            else
            {
                settings[key].Value = value;
            }

            configuration.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection(configuration.AppSettings.SectionInformation.Name);
        }
        catch (ConfigurationErrorsException ex)
        {
            log.Error("写入配置文件时出错: " + ex.Message);
        }
    }

    public static void Delete(string key)
    {
        try
        {
            var configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var settings = configuration.AppSettings.Settings;

            // When the key is absent, nothing is saved or refreshed.
            if (settings[key] != null)
            {
                settings.Remove(key);
                configuration.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }
        }
        catch (ConfigurationErrorsException ex)
        {
            log.Error("删除配置项时出错: " + ex.Message);
        }
    }
}
