/*
 * Runs an optotype matching task with a large grid of rotated, optionally recoloured optotype
 * images above a single row that holds one image per rotation, one of which is highlighted as the
 * target. ReadImages loads one picture and its rotations into bitmaps. TaskOnNew sizes the rows
 * from the level, builds both matrices from bitmaps and spreads the rotations over the grid.
 * TaskOnNext highlights the rotation still present most often, and OnActionUser clears a matching
 * cell or counts a mistake before asking for the next target. The button handlers change the type,
 * colour or padding and then call TaskAction with IntNew.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using FrameworkClasses;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using FrameworkClasses.TaskBase;
using FrameworkClasses.Utils;
using Microsoft.Win32;
using XUtils.Graphics;
using XUtils.Resources;

namespace Module.Tasks.TaskOptotips
{
	public partial class TaskOptotipsMain
	{
		/// <summary>
		/// Registers the description items, the info bar with the mistakes counter at position 2,
		/// both control button rows and the two grids. The first grid is for itemMatrixUser and the
		/// second, 150 high, is for itemMatrixTask.
		/// </summary>
		protected override void TaskOnCreate()
		{
			TaskDescItemAdd( EnumTaskDescItem.Name, TaskInternalName );
			TaskDescItemAdd( EnumTaskDescItem.Created, DateTime.ParseExact( "2011y10m03d", "yyyy'y'MM'm'dd'd'", null ) );
			TaskDescItemAdd( EnumTaskDescItem.Version, new Version( 1, 0, 0, 0 ) );

			InfoItemsDefault = TaskConstants.EnumInfoItemDefault.State | TaskConstants.EnumInfoItemDefault.TaskName | TaskConstants.EnumInfoItemDefault.Pacient
				| TaskConstants.EnumInfoItemDefault.Level;
			InfoItemsAdd( 2, infoItemMistakes );
			
			ControlButtonsSet( EnumNumber.First, FrameworkConstants.ControlButtonsDefaultNoStop );
			ControlButtonsSet( EnumNumber.Second, buttonOptotipsE, buttonOptotipsC, buttonOptotipsCExt, "XXXXX", buttonSizeMinus, buttonSizePlus, "XXXXX", buttonColored );
			
			taskGUIItems[ EnumNumber.First ] = new TaskGUIItem() { number = EnumNumber.First, guiItem = EnumGUIItem.Grid, param = EnumGUIItemsParams.None };
			taskGUIItems[ EnumNumber.Second ] = new TaskGUIItem() { number = EnumNumber.Second, guiItem = EnumGUIItem.Grid, height = 150 };

			// The target row's selection brush is red, so the item chosen by SetActiveItem in
			// TaskOnNext stands out.
			itemMatrixTask.SetColorForBrush( EnumColors.BackgroundNormalSelect, XUtils.Graphics.Brushes.GetSolidColorBrush( Colors.Red ) );

			// Only the user matrix is wired to clicks: it was built with the Action state, while
			// the target matrix uses None.
			itemMatrixUser.onAction += OnActionUser;
		}

		/// <summary>
		/// Starts at level 1 and sends the OptotipE button through TaskOnUserButton. Because
		/// taskType starts as None, its masked bits differ, so ReadImages runs and fills bitmaps
		/// before any TaskOnNew.
		/// </summary>
		protected override void TaskOnInit()
		{
			infoItemLevel.Value = 1;
			TaskOnUserButton( buttonOptotipsE );
		}

		protected override void TaskOnSizeChange()
		{
			// The clickable matrix sits in grid row 0 and the target row in grid row 2, the same
			// rows whose heights TaskOnNew sets.
			itemMatrixUser.SizeChanged( taskGUIItems[ EnumNumber.First ].grid, (int)TaskGridGlobal.ColumnDefinitions[ 0 ].ActualWidth, (int)TaskGridGlobal.RowDefinitions[ 0 ].ActualHeight );
			itemMatrixTask.SizeChanged( taskGUIItems[ EnumNumber.Second ].grid, (int)TaskGridGlobal.ColumnDefinitions[ 0 ].ActualWidth, (int)TaskGridGlobal.RowDefinitions[ 2 ].ActualHeight );
		}

		protected override void TaskOnUserButton( string buttonIdent )
		{
			if( buttonIdent == buttonColored )
			{
				// Toggles the Colored flag. Subtraction is used only after the check shows the
				// flag is set, so it clears just that bit.
				if( ( taskTypeParams & EnumTaskTypeParams.Colored ) == EnumTaskTypeParams.None )
					taskTypeParams |= EnumTaskTypeParams.Colored; else
					taskTypeParams -= EnumTaskTypeParams.Colored;
				// Passing an empty ident while colouring is off leaves buttonColored unselected.
				iFramework.ControlButtonsState( EnumControlButtonState.SelectFirst, ( taskTypeParams & EnumTaskTypeParams.Colored ) == EnumTaskTypeParams.None ? string.Empty : buttonIdent, buttonColored );
				TaskAction( TaskConstants.EnumTaskAction.IntNew );
			}
			else if( buttonIdent == buttonSizeMinus )
			{
				// SizeMinus adds one to padding and SizePlus removes one, never going below zero.
				itemMatrixUser.GraphicsGlobal.padding += 1;
				TaskAction( TaskConstants.EnumTaskAction.IntNew );
			}
			else if( buttonIdent == buttonSizePlus )
			{
				if( itemMatrixUser.GraphicsGlobal.padding > 0 )
					itemMatrixUser.GraphicsGlobal.padding -= 1;
				TaskAction( TaskConstants.EnumTaskAction.IntNew );
			}
			else
			{
				EnumTaskType taskTypeNew = EnumTaskType.None;
				// The remaining buttons are enum names taken from the Vars fields, so TryParse
				// maps them back; an ident that does not parse is ignored.
				if( Enum.TryParse( buttonIdent, out taskTypeNew ) )
				{
					// Images are reloaded only when E, C or the Extra flag actually changes;
					// pressing the current type just calls IntNew. For example, going from
					// OptotipC to OptotipExtraC differs in Extra, so eight rotations are loaded
					// instead of four.
					if( ( taskTypeNew & EnumTaskType.TaskTypeMaskExt ) != ( taskType & EnumTaskType.TaskTypeMaskExt ) )
					{
						taskType = taskTypeNew & EnumTaskType.TaskTypeMaskExt;
						ReadImages();
						iFramework.ControlButtonsState( EnumControlButtonState.SelectFirst, buttonIdent, buttonOptotipsE, buttonOptotipsC, buttonOptotipsCExt );
					}
					TaskAction( TaskConstants.EnumTaskAction.IntNew );
				}
			}
		}

		protected override void TaskOnLevelChange( TaskConstants.EnumLevelChange action )
		{
			TaskAction( TaskConstants.EnumTaskAction.IntNew );
		}

		private EnumActionNext OnActionUser( ItemOne itemOne )
		{
			// A click that arrives after the round has finished calls LevelSetUpDown with true.
			if( TaskStateActual == TaskConstants.EnumTaskState.Finish )
				LevelSetUpDown( true );

			if( TaskStateActual == TaskConstants.EnumTaskState.Run )
			{
				// A hit blanks the cell and sets its Ident to 0, which TaskOnNext skips, so the
				// remaining count of that rotation drops. A miss only raises the mistakes counter.
				// Both cases call IntNext so that a new target is picked.
				if( itemOne.Data.Ident == itemMatrixTask.SelectedItem.Data.Ident )
				{
					itemOne.Data.Bitmap = null;
					itemOne.Data.Ident = 0;
					waiwForLayoutUpdated = true;
				}
				else
				{
					infoItemMistakes.Value += 1;
				}
				TaskAction( TaskConstants.EnumTaskAction.IntNext );
			}
			return EnumActionNext.Continue;
		}

		protected override TaskConstants.EnumTaskOnReturn TaskOnNew( TaskConstants.EnumTaskAction action )
		{
			// Level L gives rows 0 and 2 star heights of 80+L and 20-L; for example, level 1
			// yields 81 to 19.
			var oneLevelPercent = 80 + infoItemLevel.Value;
			TaskGridGlobal.RowDefinitions[ 0 ].Height = new GridLength( oneLevelPercent, GridUnitType.Star );
			TaskGridGlobal.RowDefinitions[ 2 ].Height = new GridLength( 100 - oneLevelPercent, GridUnitType.Star );
			infoItemMistakes.Value = 0;

			// The grid gets L+3 rows of square cells, sized from the row 0 height minus Okraj on
			// both sides, plus as many columns as fit the width. For example, a height of 600 with
			// Okraj 0 at level 1 gives 4 rows of 150, and a width of 900 fits 6 columns.
			int sizeMatrix = infoItemLevel.Value + 3;
			int itemSize = (int)( ( TaskGridGlobal.RowDefinitions[ 0 ].ActualHeight - 2 * itemMatrixUser.Okraj ) / sizeMatrix );
			int sizeX = (int)( ( TaskGridGlobal.ColumnDefinitions[ 0 ].ActualWidth - 2 * itemMatrixUser.Okraj ) / itemSize );
			itemMatrixUser.CreateMatrixWith( sizeX, sizeMatrix, null );
			itemMatrixUser.ToGrig( taskGUIItems[ EnumNumber.First ].grid, (int)TaskGridGlobal.ColumnDefinitions[ 0 ].ActualWidth, (int)TaskGridGlobal.RowDefinitions[ 0 ].ActualHeight );

			// Target column x gets Ident x+1, which keeps 0 free for cleared user cells;
			// TaskOnNext relies on this when it selects column Ident-1.
			itemMatrixTask.CreateMatrixWith( bitmaps.Count, 1, ( item, x, y ) => { item.Data.Ident = ( x + 1); } );
			itemMatrixTask.ToGrig( taskGUIItems[ EnumNumber.Second ].grid, (int)TaskGridGlobal.ColumnDefinitions[ 0 ].ActualWidth, (int)TaskGridGlobal.RowDefinitions[ 2 ].ActualHeight );

			itemMatrixTask.All( (item, x, y ) => { item.Data.Bitmap = bitmaps[ x ].WriteableBitmap; } );

			// Cells are taken in random order, but rotations are assigned round-robin through
			// itemXRoll, so each rotation appears equally often, give or take one. For example, 24
			// cells and 4 rotations give 6 cells of each.
			int itemXRoll = 0;
			var itemOnes = itemMatrixUser.items.OfType<ItemOne>().ToList();
			while( itemOnes.Count > 0 )
			{
				var itemOneIndex = random.Next( itemOnes.Count );
				 var itemOne = itemOnes[ itemOneIndex ];
				if( ( taskTypeParams & EnumTaskTypeParams.Colored ) == EnumTaskTypeParams.None )
				{
					itemOne.Data.Bitmap = itemMatrixTask.items[ itemXRoll, 0 ].Data.Bitmap;
				}
				else
				{
					// In coloured mode each cell gets a random colour from randomColorValues. The
					// recoloured copy is built once per column index and colour and then cached,
					// so later cells and rounds reuse it until ReadImages clears the cache.
					var colorIndex = randomColorValues[ random.Next( randomColorValues.Length ) ];

					if( !bitmapRotationToColorTRotationWithColor.ContainsKey( itemXRoll ) || !bitmapRotationToColorTRotationWithColor[ itemXRoll ].ContainsKey( colorIndex ) )
					{
						var bitmap = new WorkingBitmap( itemMatrixTask.items[ itemXRoll, 0 ].Data.Bitmap, true );
						bitmap.NoTransparentColorToColor( WorkingBitmap.ColorFromColor( colorIndex ) );
						if( !bitmapRotationToColorTRotationWithColor.ContainsKey( itemXRoll ) )
							bitmapRotationToColorTRotationWithColor[ itemXRoll ] = new Dictionary<Color, WorkingBitmap>();
						bitmapRotationToColorTRotationWithColor[ itemXRoll ][ colorIndex ] = bitmap;
					}
					itemOne.Data.Bitmap = bitmapRotationToColorTRotationWithColor[ itemXRoll ][ colorIndex ].WriteableBitmap;
				}
				// Ident is copied from the target column whatever the colour, so a match ignores
				// colour.
				itemOne.Data.Ident = itemMatrixTask.items[ itemXRoll, 0 ].Data.Ident;

				if( ++itemXRoll >= itemMatrixTask.items.GetLength( 0 ) )
					itemXRoll = 0;

				itemOnes.Remove( itemOne );
			}
			return TaskConstants.EnumTaskOnReturn.OK;
		}

		protected override TaskConstants.EnumTaskOnReturn TaskOnStart( TaskConstants.EnumTaskAction action )
		{
			// Next picks the first target, so the target row shows it before the first click.
			return TaskConstants.EnumTaskOnReturn.OK | TaskConstants.EnumTaskOnReturn.ToNext;
		}

		protected override TaskConstants.EnumTaskOnReturn TaskOnNext( TaskConstants.EnumTaskAction action )
		{
			// Counts the remaining Idents across the grid and tracks the one with the highest
			// count. The strict greater-than keeps, on a tie, whichever Ident reached the maximum
			// first in traversal order.
			var idents = new Dictionary<int, int>();
			var identMaxCount = 0;
			var identMaxIdent = 0;

			itemMatrixUser.All( ( item, x, y ) =>
			{
				if( item.Data.Ident != 0 )
				{
					if( !idents.ContainsKey( item.Data.Ident ) )
						idents.Add( item.Data.Ident, 1 );
					else
						idents[ item.Data.Ident ] += 1;
					if( idents[ item.Data.Ident ] > identMaxCount )
					{
						identMaxCount = idents[ item.Data.Ident ];
						identMaxIdent = item.Data.Ident;
					}
				}
			} );

			// A grid whose cells have all been cleared returns None instead of OK.
			if( idents.Count == 0 )
				return TaskConstants.EnumTaskOnReturn.None;
			
			itemMatrixTask.SetActiveItem( identMaxIdent - 1, 0 );
			return TaskConstants.EnumTaskOnReturn.OK;
		}

		private void ReadImages()
		{
			// The file name comes from the type with Extra masked off, so OptotipC and
			// OptotipExtraC use the same image.
			var workingBitmap = new WorkingBitmap( ResourceHelper.GetLocalFileAsBytes( "Tasks/Optotips/Images/" + ( taskType & EnumTaskType.TaskTypeMask ).ToString() + ".png" ) )
			{ Ident = "Optotip" };
			if( workingBitmap == null )
				return;

			// bitmaps ends up in ascending angle order: 0, 90, 180 and 270 without Extra, or every
			// 45 degrees from 0 to 315 with it. That order becomes the column order of the target
			// row.
			bitmaps.Clear();
			bitmaps.Add( workingBitmap );
			if( ( taskType & EnumTaskType.Extra ) != EnumTaskType.None )
				bitmaps.Add( new WorkingBitmap( workingBitmap.Transform( WorkingBitmap.EnumTransform.Rotate, 0, 0, (double)( 45d ) ), false ) );
			bitmaps.Add( new WorkingBitmap( workingBitmap.Transform( WorkingBitmap.EnumTransform.Rotate, 0, 0, (double)( 90d ) ), false ) );
			if( ( taskType & EnumTaskType.Extra ) != EnumTaskType.None )
				bitmaps.Add( new WorkingBitmap( workingBitmap.Transform( WorkingBitmap.EnumTransform.Rotate, 0, 0, (double)( 135d ) ), false ) );
			bitmaps.Add( new WorkingBitmap( workingBitmap.Transform( WorkingBitmap.EnumTransform.Rotate, 0, 0, (double)( 180d ) ), false ) );
			if( ( taskType & EnumTaskType.Extra ) != EnumTaskType.None )
				bitmaps.Add( new WorkingBitmap( workingBitmap.Transform( WorkingBitmap.EnumTransform.Rotate, 0, 0, (double)( 225d ) ), false ) );
			bitmaps.Add( new WorkingBitmap( workingBitmap.Transform( WorkingBitmap.EnumTransform.Rotate, 0, 0, (double)( 270d ) ), false ) );
			if( ( taskType & EnumTaskType.Extra ) != EnumTaskType.None )
				bitmaps.Add( new WorkingBitmap( workingBitmap.Transform( WorkingBitmap.EnumTransform.Rotate, 0, 0, (double)( 315d ) ), false ) );

			// The colour cache is keyed by column index, and those indices now point at different
			// bitmaps, so the cache is emptied.
			bitmapRotationToColorTRotationWithColor.Clear();
		}
	}
}
