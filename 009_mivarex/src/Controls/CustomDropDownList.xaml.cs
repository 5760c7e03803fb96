/*
 * Code-behind for a user control that only loads its markup-defined content.
 */
#region

using System.Windows;
using System.Windows.Controls;

#endregion

namespace mivarex.Controls {
	public partial class CustomDropDownList : UserControl {

		public CustomDropDownList() { 
			InitializeComponent(); 
		}
		
	}
}
