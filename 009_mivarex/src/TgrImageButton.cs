namespace mivarex
{
	/// <summary>
	/// Button shown by its image alone (ImageSrc_A, ImageSrc_D, ImageOver_A), centred on it.
	/// </summary>
	public class TgrImageButton : TgrButton
	{
		public TgrImageButton()
		{
			ForceTextToCenter = true;
			Text = string.Empty;
		}
	}
}
