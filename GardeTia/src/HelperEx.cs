/*
 * Answers lookups against the application's settings and files: whether a provider name is in a
 * configured disabled list, which template folders fit the current model's background size, and
 * resizing an image. Every method reads its configuration from AppConfig.Instance. The template
 * lookup works only when the model named in the settings is found in the model collection.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using Neodynamic.SDK;
using GardeTia.Template;
using GardeTia.Common;
using GardeTia.Localization;

namespace GardeTia
{
  public class HelperEx
  {
    /// <summary>
    /// The match ignores case, so "TMDb" matches a listed "tmdb". An empty disabled list always
    /// yields false. The music and fan-art checks below work the same way on their own lists.
    /// </summary>
    public static bool IsMovieInfoProviderDisabled(string name)
    {
      foreach (string item in AppConfig.Instance.Settings.disabledMovieInfoProviders)
      {
        if (string.Compare(name, item, true) == 0)
          return true;
      }

      return false;
    }

    public static bool IsMusicInfoProviderDisabled(string name)
    {
      foreach (string item in AppConfig.Instance.Settings.disabledMusicInfoProviders)
      {
        if (string.Compare(name, item, true) == 0)
          return true;
      }

      return false;
    }

    public static bool IsFanArtProviderDisabled(string name)
    {
      foreach (string item in AppConfig.Instance.Settings.disabledFanArtProviders)
      {
        if (string.Compare(name, item, true) == 0)
          return true;
      }

      return false;
    }

    #region Templates

    /// <summary>
    /// Get a list of template names that exist for the current <see cref="Model"/> and <see cref="ProviderType"/>
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static List<string> GetSupportedTemplateNames(ProviderType type)
    {
      List<string> names = new List<string>();

      try
      {
        Model model = AppConfig.Instance.Models.GetByName(AppConfig.Instance.Settings.Model);
        // An unknown model name is logged and ends the lookup with an empty list.
        if (model == null)
        {
          Log.Write("ERROR: No model found matching " + AppConfig.Instance.Settings.Model);
          return names;
        }

        string fullPath = string.Empty;
        if (type == ProviderType.Movie)
        {
          //movies
          fullPath = AppConfig.Instance.PathTemplatesMovie;
        }
        else if (type == ProviderType.Music)
        {
          //music
          fullPath = AppConfig.Instance.PathTemplatesMusic;
        }
        else
        {
          // Provider types other than Movie or Music return an empty list without reading the
          // disk.
          return names;
        }

        foreach (string folder in Directory.GetDirectories(fullPath))
        {
          // This inner try means a bad or missing template.xml only logs an error and skips that
          // folder, instead of ending the whole scan.
          try
          {
            Template.Template temp = new GardeTia.Template.Template();
            temp.Load(Path.Combine(folder, "template.xml"));

            //If the width and height match the model, add it to the list
            if ((temp.Width == model.Background.ImageSize.Width) && (temp.Height == model.Background.ImageSize.Height))
            {
              // For example, with a model background of 1920x1080, only templates that declare
              // width 1920 and height 1080 are kept; the folder name is stored, not its full path.
              names.Add(Path.GetFileName(folder));
            }
          }
          catch (Exception error)
          {
            Log.Write("Error in template '" + folder + "' (" + error.Message + ")");
          }
        }
      }
      catch (Exception error)
      {
        // Failures such as a missing template root are logged, and any names gathered so far are
        // still returned.
        Log.Write("Error listing the templates (" + error.Message + ")");
      }

      return names;
    }

    #endregion

    #region Image Manipulation Methods

    /// <summary>
    /// Resizes the image.
    /// </summary>
    /// <param name="img">The img.</param>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    /// <returns></returns>
    public static Bitmap ResizeImage(System.Drawing.Image img, int width, int height)
    {
          ImageDraw image = new ImageDraw();
          image.Dpi = 72;
          image.Canvas.Fill.BackgroundColor = System.Drawing.Color.Transparent;
          image.ColorDepth = ColorDepth.Auto;
          // A transparent canvas with PNG output keeps transparent areas of the source image.
          image.ImageFormat = ImageDrawFormat.PNG;
          ImageElement imageElement = ImageElement.FromImage(img);
          image.Elements.Add(imageElement);
        // LockAspectRatio.None scales to exactly the given size, so a 400x300 image resized to
        // 200x200 is stretched.
        image.Actions.Add(new Resize(width, height, LockAspectRatio.None, System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic));
        return image.GetOutputImage();
    }

    #endregion

  }
}
