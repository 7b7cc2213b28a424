/*
 * Builds the application's 16-pixel icon list from embedded resources, and adds a lighter copy of
 * each icon. CreateImageList clears the list, puts an "<empty>" bitmap at index 0, and adds each
 * icon under the text captured by the regex. ExtendImageList then adds a "Disabled" entry for each
 * key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Text.RegularExpressions;

namespace torneTec.FlexRayMM.GUI.InternalDesign
{
	class ImageListCreator
	{
		public static void CreateImageList(ImageList dest)
		{
			const int realSize = 16;

			dest.Images.Clear();
			InsertEmptyImage(dest);
			
			// Group 1 is the text between the icon prefix and "_16.png"; a resource named
			// ...Icons.Frame_16.png gets the key "Frame".
			Regex regex = new Regex("torneTec.FlexRayMM.GUI.InternalDesign.Icons.(.+)_" + realSize.ToString() + @".png", RegexOptions.Compiled);

			String[] arr = Assembly.GetExecutingAssembly().GetManifestResourceNames();
			foreach (string s in arr)
			{
				Match m = regex.Match(s);
				if (m.Success)
				{
					Image bmp = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(s));
					dest.Images.Add(m.Groups[1].Value, bmp);
				}
			}

			// set size
			dest.ImageSize = new Size(realSize, realSize);

		}

		public static void ExtendImageList(ImageList Src)
		{
			foreach (string key in Src.Images.Keys)
			{
				Bitmap bmpImage = (System.Drawing.Bitmap) Src.Images[key];
				// Each copy is keyed by prefixing "Disabled", so "Frame" also gets
				// "DisabledFrame".
				Src.Images.Add(String.Format("Disabled{0}", key), CreateNewImage(bmpImage));
			}
		}

		private static Bitmap CreateNewImage(Bitmap Org)
		{
			Bitmap newImg = new Bitmap(Org.Width, Org.Height);
			for (int x = 0; x < Org.Width; x++)
			{
				for (int y = 0; y < Org.Height; y++)
				{
					Color org = Org.GetPixel(x, y);
					newImg.SetPixel(x, y, CreateNewColor(org));
				}   
			}
			return newImg;
		}

		private static Color CreateNewColor(Color Org)
		{
			return Color.FromArgb(Org.A, IncPC(Org.R, 0.5f), IncPC(Org.G, 0.5f), IncPC(Org.B, 0.5f));
		}

		private static byte IncPC(byte b, float p)
		{
			// Moves a channel halfway toward 255 and can't pass 255: b = 100 gives (byte)(0.5 *
			// 155) = 77, plus 100 = 177; b = 0 gives 127.
			return (byte)((byte)(p * (255 - b)) + b);
		}
		
		/// <summary>
		/// Adds an empty image.
		/// </summary>
		/// <param name="imageList">Imagelist</param>
		private static void InsertEmptyImage(ImageList imageList)
		{
			imageList.Images.Add("<empty>", new Bitmap(16, 16));
		}

	}

}
