/*
 * Wraps an inner WPF TextBox (TxbMain) in a UserControl, forwarding its text, font, alignment and
 * editing settings through pass-through properties and re-raising its events with this control as
 * the sender. The seven brush properties are plain stored values: setting one changes nothing on
 * screen until InitColors or a focus or enabled handler applies it. Those handlers pick brushes
 * from two states, disabled and focused, and paint both this control and TxbMain. Callers should
 * set the brushes first, then call InitColors once for the starting look.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System;
using System.Windows.Markup;


namespace mivarex
{
	public partial class CustomTextBox : UserControl, IComponentConnector
	{
		
		/// <summary>
		/// InitializeComponent creates TxbMain, so every pass-through property below fails if used
		/// before this constructor has run.
		/// </summary>
		public CustomTextBox()
		{
			this.InitializeComponent();
		}
		

		
		/// <summary>
		/// Passes straight through to TxbMain; nothing is stored in this class.
		/// </summary>
		[System.ComponentModel.Category("[Custom]")]
		[System.ComponentModel.Browsable(true)]
		public bool AcceptsReturn
		{
			get { return this.TxbMain.AcceptsReturn; }
			set { this.TxbMain.AcceptsReturn = value; }
		}
		
		
		/// <summary>
		/// Auto-property with no initializer, so it stays null until set. DefaultValue only informs
		/// designers and serialization; it assigns nothing.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		[System.ComponentModel.DefaultValue(typeof(Color), "0xD3D3D3")]
		public SolidColorBrush BackColorDisabled
		{ get; set; }
		
		
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue(typeof(Color), "0xFFFFFF")]
		[System.ComponentModel.Category("[Custom]")]
		public SolidColorBrush BackColorEnabledNotFocused
		{ get; set; }
		
		/// <summary>
		/// Used only while TxbMain is both enabled and focused; InitColors ignores it.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.DefaultValue(typeof(Color), "0xFAC61C")]
		[System.ComponentModel.Category("[Custom]")]
		public SolidColorBrush BackColorFocused
		{ get; set; }
		
		
		
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		public int CaretIndex
		{
			get { return this.TxbMain.CaretIndex; }
			set { this.TxbMain.CaretIndex = value; }
		}
		
		
		/// <summary>
		/// Like the back colors, this starts as null; if it is still unset when applied, Foreground
		/// is set to null.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		[System.ComponentModel.DefaultValue(typeof(Color), "0x333333")]
		public SolidColorBrush ForeColorDisabled
		{ get; set; }
		
		
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		[System.ComponentModel.DefaultValue(typeof(Color), "0x333333")]
		public SolidColorBrush ForeColorEnabledNotFocused
		{ get; set; }
		
		[System.ComponentModel.DefaultValue(typeof(Color), "0x333333")]
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		public SolidColorBrush ForeColorFocused
		{ get; set; }
		
		
		
		/// <summary>
		/// Forwards TextBox.MaxLength, where 0 means no length limit.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		public int MaxLength
		{
			get { return this.TxbMain.MaxLength; }
			set { this.TxbMain.MaxLength = value; }
		}
		
		
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		public bool ReadOnly
		{
			get { return this.TxbMain.IsReadOnly; }
			set { this.TxbMain.IsReadOnly = value; }
		}
		
		
		/// <summary>
		/// When set, it overrides the state-based border colour in every colouring method; when
		/// null, the border takes the current back colour and blends into the background.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		public System.Windows.Media.SolidColorBrush TxbBorderBrush
		{ get; set; }

		
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		public Thickness TxbBorderThickness
		{
			get { return this.TxbMain.BorderThickness; }
			set { this.TxbMain.BorderThickness = value; }
		}
		
		
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		public FontFamily TxbFontFamily
		{
			get { return this.TxbMain.FontFamily; }
			set { this.TxbMain.FontFamily = value; }
		}
		
		
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		public double TxbFontSize
		{
			get { return this.TxbMain.FontSize; }
			set { this.TxbMain.FontSize = value; }
		}
		
		
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		public FontStyle TxbFontStyle
		{
			get { return this.TxbMain.FontStyle; }
			set { this.TxbMain.FontStyle = value; }
		}
		
		
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		public FontWeight TxbFontWeight
		{
			get { return this.TxbMain.FontWeight; }
			set { this.TxbMain.FontWeight = value; }
		}
		
		
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		public HorizontalAlignment TxbHorizontalContentAlignment
		{
			get { return this.TxbMain.HorizontalContentAlignment; }
			set { this.TxbMain.HorizontalContentAlignment = value; }
		}
		
		
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		public string TxbText
		{
			get { return this.TxbMain.Text; }
			set { this.TxbMain.Text = value; }
		}
		
		
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		public TextAlignment TxbTextAlignment
		{
			get { return this.TxbMain.TextAlignment; }
			set { this.TxbMain.TextAlignment = value; }
		}
		
		
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		public VerticalAlignment TxbVerticalContentAlignment
		{
			get { return this.TxbMain.VerticalContentAlignment; }
			set { this.TxbMain.VerticalContentAlignment = value; }
		}
		
		
		/// <summary>
		/// Reads true only for TextWrapping.Wrap, so WrapWithOverflow on TxbMain reads as false.
		/// Setting false writes NoWrap.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Category("[Custom]")]
		public bool WrapEnabled
		{
			get { return this.TxbMain.TextWrapping == TextWrapping.Wrap; }
			set { this.TxbMain.TextWrapping = value ? TextWrapping.Wrap : TextWrapping.NoWrap; }
		}
		
		
		
		/// <summary>
		/// Sets the starting look from IsEnabled alone and never uses the focused brushes. Example:
		/// enabled box, TxbBorderBrush null, so both backgrounds and the border take
		/// BackColorEnabledNotFocused.
		/// </summary>
		public void InitColors()
		{
			this.Background = this.TxbMain.IsEnabled
				? this.BackColorEnabledNotFocused
				: this.BackColorDisabled;
			
			this.Foreground = this.TxbMain.IsEnabled
				? this.ForeColorEnabledNotFocused
				: this.ForeColorDisabled;
			
			// The parentheses make ?? fall back to the whole conditional, not just its first
			// branch.
			this.TxbMain.BorderBrush = this.TxbBorderBrush ?? (this.TxbMain.IsEnabled
				? this.BackColorEnabledNotFocused
				: this.BackColorDisabled);
			
			this.TxbMain.Background = this.TxbMain.IsEnabled
				? this.BackColorEnabledNotFocused
				: this.BackColorDisabled;
			
			this.TxbMain.Foreground = this.TxbMain.IsEnabled
				? this.ForeColorEnabledNotFocused
				: this.ForeColorDisabled;
		}

		
		/// <summary>
		/// Returns without changes when sender is not a TextBox. Otherwise it colours the sender,
		/// not TxbMain by name, and this control.
		/// </summary>
		private void OnEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var txbView = sender as TextBox;
			if (txbView == null) { return; }
			
			// Chooses one of three states: disabled wins over focus, then focused, then enabled
			// but not focused. Example: enabled and unfocused gives BackColorEnabledNotFocused.
			this.Background = txbView.IsEnabled
				? txbView.IsFocused
					? this.BackColorFocused
					: this.BackColorEnabledNotFocused
				: this.BackColorDisabled;
			
			this.Foreground = txbView.IsEnabled
				? txbView.IsFocused
					? this.ForeColorFocused
					: this.ForeColorEnabledNotFocused
				: this.ForeColorDisabled;
			
			// Example: enabled, focused, TxbBorderBrush null gives BackColorFocused, the same
			// brush as the background.
			txbView.BorderBrush = this.TxbBorderBrush ?? (txbView.IsEnabled
				? txbView.IsFocused
					? this.BackColorFocused
					: this.BackColorEnabledNotFocused
				: this.BackColorDisabled);
			
			txbView.Background = txbView.IsEnabled
				? txbView.IsFocused
					? this.BackColorFocused
					: this.BackColorEnabledNotFocused
				: this.BackColorDisabled;
			
			txbView.Foreground = txbView.IsEnabled
				? txbView.IsFocused
					? this.ForeColorFocused
					: this.ForeColorEnabledNotFocused
				: this.ForeColorDisabled;
		}
		
		/// <summary>
		/// Repeats the three-state choice from OnEnabledChanged. It reads IsFocused at the moment
		/// the event fires instead of assuming focus, so the result follows the box's real state.
		/// </summary>
		private void OnGotFocus(object sender, RoutedEventArgs e)
		{
			var txbView = sender as TextBox;
			if (txbView == null) { return; }
			
			this.Background = txbView.IsEnabled
				? txbView.IsFocused
					? this.BackColorFocused
					: this.BackColorEnabledNotFocused
				: this.BackColorDisabled;
			
			this.Foreground = txbView.IsEnabled
				? txbView.IsFocused
					? this.ForeColorFocused
					: this.ForeColorEnabledNotFocused
				: this.ForeColorDisabled;
			
			txbView.BorderBrush = this.TxbBorderBrush ?? (txbView.IsEnabled
				? txbView.IsFocused
					? this.BackColorFocused
					: this.BackColorEnabledNotFocused
				: this.BackColorDisabled);
			
			txbView.Background = txbView.IsEnabled
				? txbView.IsFocused
					? this.BackColorFocused
					: this.BackColorEnabledNotFocused
				: this.BackColorDisabled;
			
			txbView.Foreground = txbView.IsEnabled
				? txbView.IsFocused
					? this.ForeColorFocused
					: this.ForeColorEnabledNotFocused
				: this.ForeColorDisabled;
			
			// Raised after recolouring, so subscribers see the new colours already applied.
			this.RaiseTxbGotFocus();
		}
		
		/// <summary>
		/// Uses the same selection as OnGotFocus. Once focus has left, IsFocused is normally false
		/// and the enabled, not-focused brushes apply.
		/// </summary>
		private void OnLostFocus(object sender, RoutedEventArgs e)
		{
			var txbView = sender as TextBox;
			if (txbView == null) { return; }
			
			this.Background = txbView.IsEnabled
				? txbView.IsFocused
					? this.BackColorFocused
					: this.BackColorEnabledNotFocused
				: this.BackColorDisabled;
			
			this.Foreground = txbView.IsEnabled
				? txbView.IsFocused
					? this.ForeColorFocused
					: this.ForeColorEnabledNotFocused
				: this.ForeColorDisabled;
			
			txbView.BorderBrush = this.TxbBorderBrush ?? (txbView.IsEnabled
				? txbView.IsFocused
					? this.BackColorFocused
					: this.BackColorEnabledNotFocused
				: this.BackColorDisabled);
			
			txbView.Background = txbView.IsEnabled
				? txbView.IsFocused
					? this.BackColorFocused
					: this.BackColorEnabledNotFocused
				: this.BackColorDisabled;
			
			txbView.Foreground = txbView.IsEnabled
				? txbView.IsFocused
					? this.ForeColorFocused
					: this.ForeColorEnabledNotFocused
				: this.ForeColorDisabled;
			
			// Subscribers get this control as sender and EventArgs.Empty, not the routed event
			// args.
			this.RaiseTxbLostFocus();
		}

		/// <summary>
		/// Passes on the same KeyEventArgs object, so a subscriber that sets Handled affects the
		/// inner TextBox's handling of the key.
		/// </summary>
		private void OnPreviewKeyDown(object sender, KeyEventArgs e)
		{ this.RaiseTxbPreviewKeyDown(e); }
		
		/// <summary>
		/// Only the input text is passed on, inside a new TextInputEventArgs, not the original
		/// composition args.
		/// </summary>
		private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
		{ this.RaiseTxbPreviewTextInput(e.Text); }
		
		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{ this.RaiseTxbTextChanged(e); }
		
		
		
		public event System.Windows.Controls.TextChangedEventHandler TxbTextChanged;
		/// <summary>
		/// Protected virtual, unlike the other raisers, so derived classes can override how text
		/// changes are reported.
		/// </summary>
		protected virtual void RaiseTxbTextChanged(TextChangedEventArgs e)
		{
			// Copying the delegate to a local first keeps it from becoming null between the check
			// and the call if a handler unsubscribes.
			var handler = this.TxbTextChanged;
			if (handler != null) { handler(this, e); }
		}
		
		
		
		/// <summary>
		/// Sender is this UserControl; nothing here tells subscribers which inner element got
		/// focus.
		/// </summary>
		public event System.EventHandler TxbGotFocus;
		private void RaiseTxbGotFocus()
		{
			var handler = this.TxbGotFocus;
			if (handler != null) { handler(this, EventArgs.Empty); }
		}
		
		
		public event System.EventHandler TxbLostFocus;
		private void RaiseTxbLostFocus()
		{
			var handler = this.TxbLostFocus;
			if (handler != null) { handler(this, EventArgs.Empty); }
		}
		
		
		public event System.Windows.Input.KeyEventHandler TxbPreviewKeyDown;
		private void RaiseTxbPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
		{
			var handler = this.TxbPreviewKeyDown;
			if (handler != null) { handler(this, e); }
		}
		
		
		/// <summary>
		/// Uses the generic EventHandler, so subscribers receive only the text string through
		/// TextInputEventArgs.
		/// </summary>
		public event EventHandler<TextInputEventArgs> TxbPreviewTextInput;
		private void RaiseTxbPreviewTextInput(string text)
		{
			var handler = this.TxbPreviewTextInput;
			if (handler != null) { handler(this, new TextInputEventArgs(text)); }
		}
		
	}
}
