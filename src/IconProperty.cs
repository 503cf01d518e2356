/*
 * Holds an icon reference that is either an in-built icon name or, when it contains a dot, a
 * custom image file name in the scenario's storage folder. GetTexture loads the texture lazily and
 * caches it until a new value or the default clears it. Each initialised instance sits in a static
 * registry, which SetTexture scans so a new custom file gets a name no other icon uses; OnDisable
 * removes it again. Export writes custom images, and in-built scenario icons on save, as PNG files
 * in the storage folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class IconProperty : Property
{
    /// <summary>
    /// Filled by Init and emptied by OnDisable; SetTexture compares new names against every value
    /// here.
    /// </summary>
    public static List<IconProperty> allScenarioIconProperties = new List<IconProperty>();

    public Game.IconType iconType;
    public int width;
    public int height;
    public bool isScenarioIcon;
    public string defaultValue = string.Empty;

    public Texture2D texture { get; private set; }
    public string value { get; private set; }
    string previousValue = string.Empty;

    public override void Init()
    {
        type = Type.Icon;
        value = defaultValue;
        allScenarioIconProperties.Add(this);
    }

    public Texture2D GetTexture()
    {
        if (texture == null)
        {
            // A dot marks a custom file, matching IsCustom.
            if (value.Contains("."))
            {
                if (!IsStorageFileName(value))
                {
                    Debug.LogException(
                        new Exception("Invalid file name for texture id:" + id + ", value:" + value));
                }
                else if (value.Length > 0)
                {
                    string fullPath = scenario.GetMyStoragePath() + value;
                    if (File.Exists(fullPath))
                    {
                        byte[] bytes = File.ReadAllBytes(fullPath);
                        // The 2x2 size is a placeholder; LoadImage resizes the texture to the
                        // decoded image.
                        texture = new Texture2D(2, 2);
                        texture.LoadImage(bytes);
                    }
                    else
                    {
                        Debug.LogException(
                            new Exception("File not found for texture id:" + id + ", value:" + value +
                                          ", at:" + fullPath));
                    }
                }
            }
            else if (value.Length > 1)
            {
                // In-built names need at least two characters, and shorter values return null. Any
                // failed lookup leaves texture null, so the next call tries again.
                Sprite inBuiltSprite = UIScenarioEditor_CacheManager.instance.GetIcon(value);
                if (inBuiltSprite != null)
                {
                    texture = inBuiltSprite.texture;
                }
                else
                {
                    Debug.LogException(
                        new Exception("Null texture for in-built icon id:" + id + ", value:" + value));
                }
            }
            else
            {
                return null;
            }
        }
        return texture;
    }

    public void SetTexture(string filename, Texture2D texture)
    {
        // Keeps only the file name and splits off the extension, e.g. "C:/pics/logo.png" gives
        // "logo" and ".png".
        string scanFilename = Path.GetFileName(filename);
        string append = string.Empty;
        int max = 50;

        string extension = Path.GetExtension(scanFilename);
        if (extension != null)
        {
            scanFilename = scanFilename.Substring(0, scanFilename.Length - extension.Length);
        }
        else
        {
            extension = string.Empty;
        }

        // The property's own value is in the registry too, so reusing its current name also counts
        // as a clash; if all 50 tries clash, the last random name is used anyway.
        while (max-- > 0) // Keep looping until we find free slot
        {
            bool duplicate = false;
            for (int j = allScenarioIconProperties.Count - 1; j >= 0 && !duplicate; j--)
            {
                if (allScenarioIconProperties[j].value == scanFilename + append + extension)
                {
                    duplicate = true;
                }
            }

            if (!duplicate)
            {
                break;
            }
            
            // Random.Range with ints excludes the upper bound, so the suffix runs from _0 to
            // _9999998, e.g. "logo_482913.png".
            append = "_" + UnityEngine.Random.Range(0, 9999999);
        }
        
        SetValue(scanFilename + append + extension, texture);
    }

    public void Reset()
    {
        texture = null;
        SetValue(string.Empty);
    }

    public bool IsCustom()
    {
        return value.Contains(".");
    }

    /// <summary>
    /// Accepts a bare file name only: "logo.png" passes, while "", ".", ".." and "../logo.png"
    /// fail, so joining it to the storage path names a file directly in that folder.
    /// </summary>
    private static bool IsStorageFileName(string fileName)
    {
        return fileName.Length > 0
               && fileName != "."
               && fileName != ".."
               && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
               && fileName == Path.GetFileName(fileName);
    }

    public override void ImportValue(string val)
    {
        // Sets the value without OnUpdated, so importing neither marks the scenario dirty nor
        // raises onChanged.
        value = val;

        // A stored custom image is loaded at once; otherwise the current texture is left as it is.
        if (IsCustom() && IsStorageFileName(value))
        {
            string fullPath = scenario.GetMyStoragePath() + value;
            if (File.Exists(fullPath))
            {
                byte[] bytes = File.ReadAllBytes(fullPath);
                texture = new Texture2D(2, 2);
                texture.LoadImage(bytes);
            }
        }
    }

    public override void SetValue(string val)
    {
        SetValue(val, null);
    }

    /// <summary>
    /// Sets the value with the texture that is its picture; a null texture is found from the value
    /// when it is next asked for.
    /// </summary>
    public void SetValue(string val, Texture2D texture)
    {
        previousValue = value;
        value = val;
        this.texture = texture;
        OnUpdated();
    }

    public override string GetValue()
    {
        return value;
    }

    protected override string GenerateExportValue(bool isSave)
    {
        // Loaded first because both branches below need the image to encode.
        Texture2D texture = GetTexture();
        if (IsCustom())
        {
            if (texture == null)
            {
                ScenarioCreator.instance.lastSaveErrorMessage = "Couldn't save custom icon [" + value + "][" + id + "].";
                Debug.LogException(new Exception("Icon texture not found for " + id + ", value:" + value));
                // Each failure records a message for ScenarioCreator and exports an empty string
                // in place of the name.
                return string.Empty;
            }

            if (scenario == null)
            {
                ScenarioCreator.instance.lastSaveErrorMessage = "Could not save custom icon [" + value + "][" + id + "].";
                Debug.LogException(new Exception("scenario not found for " + id + ", value:" + value));
                return string.Empty;
            }

            if (!IsStorageFileName(value))
            {
                ScenarioCreator.instance.lastSaveErrorMessage = "Could not save custom icon [" + value + "][" + id + "].";
                Debug.LogException(new Exception("Invalid file name for " + id + ", value:" + value));
                return string.Empty;
            }

            string fullPath = scenario.GetMyStoragePath() + value;

            // File.Create overwrites any existing file, and the bytes are PNG whatever extension
            // the value has.
            FileStream stream = File.Create(fullPath);
            byte[] bytes = texture.EncodeToPNG();
            stream.Write(bytes, 0, bytes.Length);
            stream.Dispose();
        }

        // In-built icons are written only for the scenario icon and only on a save, as the value
        // plus ".png", e.g. "icon_x" becomes "icon_x.png".
        if (isScenarioIcon && !IsCustom() && isSave)
        {
            if (texture == null)
            {
                ScenarioCreator.instance.lastSaveErrorMessage = "Couldn't save scenario icon [" + value + "].";
                Debug.LogException(new Exception("In-built texture not found for scenario " + id + ", value:" +
                                                 value));
                return string.Empty;
            }

            if (scenario == null)
            {
                ScenarioCreator.instance.lastSaveErrorMessage = "Could not save scenario icon [" + value + "][" + id + "].";
                Debug.LogException(new Exception("scenario not found for " + id + ", value:" + value));
                return string.Empty;
            }

            string fullPath = scenario.GetMyStoragePath() + value + ".png";

            FileStream stream = File.Create(fullPath);
            byte[] bytes = texture.EncodeToPNG();
            stream.Write(bytes, 0, bytes.Length);
            stream.Dispose();
        }

        // The exported text is the name, not the path.
        return value;
    }

    /// <summary>
    /// Writes a texture as PNG under the given name in the scenario's storage folder, replacing any
    /// file already there.
    /// </summary>
    public static void ExportNewsPopupImages(CustomScenario scenario, Texture2D texture, string name)
    {
        string fullPath = scenario.GetMyStoragePath() + name;

        if (File.Exists(fullPath))
        {
            File.Delete(fullPath);
        }

        FileStream stream = File.Create(fullPath);
        byte[] bytes = texture.EncodeToPNG();
        stream.Write(bytes, 0, bytes.Length);
        stream.Dispose();
    }

    public override Property Clone()
    {
        // Only value and the shared PopulateClone fields are copied. Texture starts null, so the
        // clone loads its own, and Clone runs no Init, so the clone is not in the registry.
        IconProperty clone = new IconProperty
        {
            value = this.value,
        };
        PopulateClone(clone);
        return clone;
    }

    public override void OnDisable()
    {
        allScenarioIconProperties.Remove(this);
    }

    public override void SetToDefault()
    {
        // The cached texture is kept only when an in-built value already equals the default; the
        // value is set directly, without OnUpdated.
        if (IsCustom() || value != defaultValue)
        {
            texture = null;
        }
        value = defaultValue;
    }
}
