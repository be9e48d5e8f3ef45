/*
 * Holds the optotype task's state: the button identifiers, the type and colour flags, the mistakes
 * counter, the clickable and target matrices, the rotated bitmaps with their colour cache, and the
 * random source used for placement and colours.
 */
using System;
using System.Collections.Generic;
using FrameworkClasses.Utils;
using FrameworkClasses.TaskBase;
using XUtils.Graphics;
using System.Windows.Media;

namespace Module.Tasks.TaskOptotips
{
	public partial class TaskOptotipsMain
	{
		#region 0+ Vars
		public const string TaskInternalName = "Optotips";

		/// <summary>
		/// The type button idents are enum names, so TaskOnUserButton can parse them back with
		/// Enum.TryParse.
		/// </summary>
		private string buttonOptotipsE = EnumTaskType.OptotipE.ToString();
		private string buttonOptotipsC = EnumTaskType.OptotipC.ToString();
		private string buttonOptotipsCExt = EnumTaskType.OptotipExtraC.ToString();
		private string buttonColored = EnumTaskTypeParams.Colored.ToString();
		private string buttonSizeMinus = "SizeMinus";
		private string buttonSizePlus = "SizePlus";

		[Flags]
		private enum EnumTaskType
		{
			None				= 0,
			OptotipE			= 0x0001,
			OptotipC			= 0x0002,
			Extra				= 0x0100,
			OptotipExtraC		= OptotipC | Extra,
			/// <summary>
			/// TaskTypeMask drops Extra when choosing the image file, while TaskTypeMaskExt keeps
			/// it so that a change of type can be detected.
			/// </summary>
			TaskTypeMask		= OptotipE | OptotipC,
			TaskTypeMaskExt		= OptotipE | OptotipC | Extra,
		};

		[Flags]
		private enum EnumTaskTypeParams
		{
			None		= 0x0000,
			Colored		= 0x0001,
		};

		private EnumTaskType taskType;
		private EnumTaskTypeParams taskTypeParams;
		
		private InfoItemGener<int> infoItemMistakes = new InfoItemGener<int>() { Name = "Chyb" };

		private ItemMatrix<ItemOne> itemMatrixUser = new ItemMatrix<ItemOne>( EnumPieceType.Image, EnuItemStatePossible.Action );
		private ItemMatrix<ItemOne> itemMatrixTask = new ItemMatrix<ItemOne>( EnumPieceType.Image, EnuItemStatePossible.None );

		private List<WorkingBitmap> bitmaps = new List<WorkingBitmap>();
		/// <summary>
		/// Keyed by bitmaps index and then by colour; it is cleared whenever bitmaps is reloaded.
		/// </summary>
		private Dictionary<int, Dictionary<Color, WorkingBitmap>> bitmapRotationToColorTRotationWithColor = new Dictionary<int, Dictionary<Color, WorkingBitmap>>();

		private Color[] randomColorValues = { Colors.Black, Colors.Blue, Colors.Red, Colors.Green };
		private Random random = new Random();
		#endregion
	}
}
