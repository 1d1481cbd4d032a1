/*
 * Shows a modal input dialog for editing one Parameter and writes the chosen value back through
 * the workspace. OnCreateView picks one layout by the parameter's kind: a multistate list, a
 * numeric keypad, a time picker, a two-step date-then-time picker, a date picker, an
 * hours/minutes/seconds duration keypad, an on/off switch, or a free-text field. Each Load method
 * fills only its own control fields, and those fields stay null for every other layout. The button
 * handlers and SetVariableFromView later test which fields are non-null to know which layout is
 * showing. On OK, SetVariableFromView turns the visible control's state into a string and hands it
 * to the workspace's SetParameterValue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Rendarel.Droid.CustomControls;
using Applica.Resources;
using Rendarel.Services;
using Rendarel.ViewModels.DataModel;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Targeting;
using Xamarin.Forms.Platform.Android;
using ObvaVex;
using Rendarel.Utils;
using Plugin.CurrentActivity;
using Applica.Core.Utils;
using static Android.OS.Build;
using Color = Xamarin.Forms.Color;

namespace Rendarel.Droid.Fragments
{
    /// <summary>
    /// Dialog fragment that holds the parameter being edited and all widget references for
    /// whichever layout OnCreateView inflates.
    /// </summary>
    public class CustomInputDialog : BaseDialogFragment
    {
        #region Private fields

        private Button negativeButton;
        private Button positiveButton;

        /// <summary>
        /// Controls of the numeric keypad layout. LoadKeyboardDialog sets them; they stay null in
        /// every other layout.
        /// </summary>
        private Button buttonFuncDelete;
        private Rendarel.Droid.CustomControls.CustomFontButton buttonFuncSign;
        private Rendarel.Droid.CustomControls.CustomFontButton buttonFuncDot;

        /// <summary>
        /// Controls of the duration layout. SetVariableFromView treats all three unit buttons being
        /// non-null as the sign that the duration layout is showing.
        /// </summary>
        private Rendarel.Droid.CustomControls.CustomFontButton buttonSeconds;
        private Rendarel.Droid.CustomControls.CustomFontButton buttonMinutes;
        private Rendarel.Droid.CustomControls.CustomFontButton buttonHours;
        private ImageButton buttonDurationFuncDelete;

        /// <summary>
        /// labelOutput is the keypad's display and is what gets saved. labelError shows validation
        /// text in the keypad and text layouts. dateTimeLabel is the step caption of the
        /// date-and-time layout.
        /// </summary>
        private Rendarel.Droid.CustomControls.CustomFontTextView labelOutput;
        private Rendarel.Droid.CustomControls.CustomFontTextView labelError;
        private Rendarel.Droid.CustomControls.CustomFontTextView dateTimeLabel;
        //Time
        private TimePicker singleTimePicker;
        /// <summary>
        /// The composed date and time pickers share one layout. Only one of them is visible at a
        /// time, and the OK and cancel handlers swap them.
        /// </summary>
        private TimePicker timePickerComposed;
        //Date
        private DatePicker singleDatePicker;
        private DatePicker datePickerComposed;
        //Bool
        private Android.Widget.Switch switchBool;
        //Multistate variable
        private ListView selectListView;
        /// <summary>
        /// Parameter being edited. It supplies the kind, current value, labels and limits, and it
        /// is also what receives the saved value.
        /// </summary>
        private Parameter Parameter { get; set; }
        //Text variable
        public EditText TextField { get; set; }


        /// <summary>
        /// Workspace resolved from the IoC container when the dialog is created. It supplies the
        /// active language name for multistate labels and receives the final value in
        /// SetParameterValue.
        /// </summary>
        private MobileWorkspace mobileWorkspace = (MobileWorkspace)IoC.Instance.Resolve<WorkspaceDesignerViewModel>();
        /// <summary>
        /// True until the first keypad press. The first digit then replaces the preloaded value
        /// instead of being appended to it.
        /// </summary>
        private bool isFirstInput = true;

        //Used to select date and time in user friendly way
        private bool selectedDateComposed = false;

        //Used to display selected duration unit
        private bool selectedDurationMeasure = false;

        //Buffer for duration values
        private int durationBufferIndex = 0;
        /// <summary>
        /// Six digits in the order hours tens, hours units, minutes tens, minutes units, seconds
        /// tens, seconds units. durationBufferIndex is the slot the next typed digit goes to; 6
        /// means the buffer is full and -1 means everything was deleted.
        /// </summary>
        private int[] durationBuffer = new int[6] { 0, 0, 0, 0, 0, 0 };

        //Multistate selected value
        private string selectedValue;

        #endregion Private fields


        #region Main section

        /// <summary>
        /// Keeps the parameter only. Every control is created later, in OnCreateView.
        /// </summary>
        public CustomInputDialog(Parameter parameter)
        {
            Parameter = parameter;
        }

        /// <summary>
        /// Chooses the layout in a fixed order, so the first matching test wins. For example, a
        /// multistate parameter gets the list even if its kind is numeric.
        /// </summary>
        public override Android.Views.View OnCreateView(LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            Android.Views.View view = null;

            //Multistate variable
            if (Parameter.IsMultistate && (Parameter.MultistateLabels.ContainsKey(mobileWorkspace.ActiveLanguage.Name) || Parameter.MultistateLabels.ContainsKey("DEFAULT")))
            {
                // The last argument is true when the active language has no labels. The DEFAULT
                // labels are then used, and the condition above guarantees that at least one of
                // the two keys exists.
                view = LoadSelectDialog(inflater, container, !Parameter.MultistateLabels.ContainsKey(mobileWorkspace.ActiveLanguage.Name));
            }
            else if (Parameter.DataKind.MatchWith(DataKind.AnyNum))
            {
                view = LoadKeyboardDialog(inflater, container);
            }
            else if (Parameter.DataKind.MatchWith(DataKind.HM) || Parameter.DataKind.MatchWith(DataKind.HMS))
            {
                view = LoadTimePikerDialog(inflater, container);
            }
            else if (Parameter.DataKind.MatchWith(DataKind.DMHM) || Parameter.DataKind.MatchWith(DataKind.DMS))
            {
                view = LoadDateAndTimePikerDialog(inflater, container);
            }
            else if (Parameter.DataKind.MatchWith(DataKind.DMY))
            {
                view = LoadDatePikerDialog(inflater, container);
            }
            else if (Parameter.DataKind.MatchWith(DataKind.Time_CtrlMs))
            {
                view = LoadDurationDialog(inflater, container);
            }
            else if (Parameter.DataKind.MatchWith(DataKind.On_Off))
            {
                view = LoadSwitchDialog(inflater, container);
            }
            else
            {
                view = LoadTextPikerDialog(inflater, container);
            }



            // Must run after the Load call. It reads datePickerComposed to decide whether the
            // positive button starts as Next or OK.
            LoadCommonElements(view);

            if (TextField != null)
                ShowKeyboard(TextField);

            // Posted so the code runs after layout, when the TextView's LineCount and Height and
            // the list's adapter contents are measured.
            view.Post(() =>
            {
                //FOR DESCRIPTION SCROLL
                var scrollViewDesc = view.FindViewById<ScrollView>(Resource.Id.input_dialog_description_scrollview);
                if (scrollViewDesc != null)
                {
                    var tv = view.FindViewById<CustomFontTextView>(Resource.Id.input_dialog_description);
                    var maxLineCount = 6;
                    // Caps the description scroll area at six lines. For example, with 8 lines of
                    // 20 px and a height of 160, the area becomes 160 - 20 × 2 = 120 px.
                    if (tv.LineCount > maxLineCount)
                    {
                        //calcule il nuovo height modificando come se la lineHeight avesse la dimensione iniziale.
                        scrollViewDesc.LayoutParameters.Height = tv.Height - tv.LineHeight * (tv.LineCount - maxLineCount);
                        view.RequestLayout();
                    }
                }

                ////FOR VARIABLE MULTI LINGUAL SCROLL
                if (selectListView != null && (selectListView.Adapter as CustomSelectListAdapter).Count > 5)
                {

                    // Measures one row (position 5) with unspecified size and makes the list five
                    // rows tall, so further rows scroll. This assumes all rows have that row's
                    // height.
                    var listItem = selectListView.Adapter.GetView(5, null, selectListView);
                    listItem.Measure(View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified),
                        View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
                    int totalItemsHeight = listItem.MeasuredHeight;

                    ViewGroup.LayoutParams parameters = selectListView.LayoutParameters;
                    parameters.Height = totalItemsHeight * 5;
                    selectListView.LayoutParameters = parameters;
                }

                view.RemoveCallbacks(() => { });
            });
            return view;
        }

        /// <summary>
        /// Detaches the list click handler that LoadSelectDialog attached. Only the multistate
        /// layout has a list.
        /// </summary>
        public override void OnDestroyView()
        {
            if (selectListView != null)
                selectListView.ItemClick -= SelectListView_ItemClick;
            base.OnDestroyView();
        }

        #endregion Main section

        #region Control loading
        /// <summary>
        /// Fills in the title, description, limits and the two dialog buttons that every layout
        /// shares. All colors come from the Xamarin.Forms application resources.
        /// </summary>
        private void LoadCommonElements(Android.Views.View view)
        {
            var titleTv = view.FindViewById<CustomFontTextView>(Resource.Id.input_dialog_title);
            titleTv.Text = Parameter.Name;
            titleTv.SetTextColor(((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_TitleColor"]).ToAndroid());

            var descTv = view.FindViewById<CustomFontTextView>(Resource.Id.input_dialog_description);
            descTv.Text = Parameter.Description;
            // The description is hidden when it is empty or only whitespace, which removes the
            // space it would take up.
            descTv.Visibility = string.IsNullOrWhiteSpace(Parameter.Description) ? ViewStates.Gone : ViewStates.Visible;
            descTv.SetTextColor(((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_DescriptionColor"]).ToAndroid());
            descTv.VerticalScrollBarEnabled = true;
            descTv.MovementMethod = new ScrollingMovementMethod();
            descTv.SetMaxLines(5);

            // The multistate and on/off layouts show no limits line.
            if (!Parameter.IsMultistate && !Parameter.DataKind.MatchWith(DataKind.On_Off))
            {
                var descLimits = view.FindViewById<CustomFontTextView>(Resource.Id.input_dialog_limits);

                // Shows "Value (min ... max)" only when the parameter has a non-blank Limits
                // string; otherwise the line is left empty.
                descLimits.Text = string.IsNullOrWhiteSpace(Parameter.Limits) ? string.Empty : $"{ApplicaStrings.Value} ({Parameter.Min.Value} ... {Parameter.Max.Value})";
                descLimits.SetTextColor(((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_DescriptionColor"]).ToAndroid());
            }


            // Android uses the first state set in the list that matches. Pressed is listed before
            // enabled so that a pressed button shows the pressed color.
            var states = new int[][] {
                new int[]{ Android.Resource.Attribute.StatePressed},//pressed
                new int[]{ -Android.Resource.Attribute.StateEnabled},//disabled
                new int[]{Android.Resource.Attribute.StateEnabled},//enabled
            };
            var colors = new int[] {
                ((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_Button_PressedColor"]).ToAndroid(),//pressed
                ((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_Button_DisabledColor"]).ToAndroid(),//disabled
                ((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_Button_EnabledColor"]).ToAndroid(),//enabled
            };


            positiveButton = view.FindViewById<Button>(Resource.Id.input_dialog_button_positive);
            positiveButton.ContentDescription = AutomationConstants.ID_DIALOG_BUTTON_POSITIVE;
            // The date-and-time layout starts on its date step, so its positive button reads Next.
            // Every other layout shows OK.
            positiveButton.SetTextKeepState(datePickerComposed != null && !selectedDateComposed ? ApplicaStrings.Next : ApplicaStrings.Ok);
            positiveButton.Click += ButtonOk_Click;
            positiveButton.SetTextColor(new ColorStateList(states, colors));

            negativeButton = view.FindViewById<Button>(Resource.Id.input_alert_button_negative);
            negativeButton.ContentDescription = AutomationConstants.ID_DIALOG_BUTTON_NEGATIVE;
            negativeButton.SetTextKeepState(ApplicaStrings.Cancel);
            negativeButton.Click += CancelButton_Click;
            negativeButton.SetTextColor(new ColorStateList(states, colors));

            // Drops the dialog's own title bar, because the layout has its own title view. The
            // feature is requested here, while the fragment view is still being built.
            Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            // Only the two buttons close the dialog. A tap outside it does nothing.
            Dialog.SetCanceledOnTouchOutside(false);
        }

        /// <summary>
        /// Builds the multistate list from the label dictionary of the active language, or from
        /// DEFAULT when isEngFallback is true. The list's positions follow that dictionary's
        /// enumeration order.
        /// </summary>
        private Android.Views.View LoadSelectDialog(LayoutInflater inflater, Android.Views.ViewGroup container, bool isEngFallback)
        {
            Android.Views.View view = inflater.Inflate(Resource.Layout.custom_input_dialog_list_layout, container, false);

            List<MultistateValueLabel> listToAdapt = new List<MultistateValueLabel>();

            //Load dictionary for multistate varible StatesLanguage
            Parameter.MultistateLabels[isEngFallback ? "DEFAULT" : mobileWorkspace.ActiveLanguage.Name].ForEach(pair => {
                listToAdapt.Add(new MultistateValueLabel(pair.Key, pair.Value));
            });

            var listNewAdapter = new CustomSelectListAdapter(listToAdapt);
            // Highlights the row whose label value equals the parameter's current MultistateValue.
            listNewAdapter.SelectedIndex = Parameter.MultistateLabels[isEngFallback ? "DEFAULT" : mobileWorkspace.ActiveLanguage.Name].IndexOf(pair => pair.Value == Parameter.MultistateValue);

            //Initially assigne value
            selectedValue = Parameter.Value;

            selectListView = view.FindViewById<ListView>(Resource.Id.multi_item_list);

            selectListView.Adapter = listNewAdapter;
            selectListView.ItemClick += SelectListView_ItemClick;
            return view;
        }

        /// <summary>
        /// On/off layout. The switch starts from the parameter's BOOL value, and
        /// SetVariableFromView saves its Checked state.
        /// </summary>
        private Android.Views.View LoadSwitchDialog(LayoutInflater inflater, Android.Views.ViewGroup container)
        {
            Android.Views.View view = inflater.Inflate(Resource.Layout.custom_input_dialog_bit_layout, container, false);

            switchBool = view.FindViewById<Android.Widget.Switch>(Resource.Id.bit_switch);
            switchBool.ContentDescription = AutomationConstants.ID_CUSTOM_INPUT_DIALOG_SWITCH;
            switchBool.Checked = (bool)Parameter.ValueUnion.Value.BOOL;
            return view;
        }

        /// <summary>
        /// Time-only layout. The picker follows the UI culture's 12/24-hour preference and starts
        /// at the hour and minute of the parameter's DATE value.
        /// </summary>
        private Android.Views.View LoadTimePikerDialog(LayoutInflater inflater, Android.Views.ViewGroup container)
        {
            Android.Views.View view = inflater.Inflate(Resource.Layout.custom_input_dialog_time_picker, container, false);
            singleTimePicker = view.FindViewById<TimePicker>(Resource.Id.timepicker_single);

            //set time format for time adaptation
            singleTimePicker.SetIs24HourView(Java.Lang.Boolean.ValueOf(CultureInfo.DefaultThreadCurrentUICulture.Is24Hrs()));

            System.DateTime dateTime = Parameter.ValueUnion.Value.DATE;

            // The Hour and Minute properties exist only from API 23. Versions 22 and lower use the
            // older CurrentHour and CurrentMinute properties, which take Java Integer values.
            if ((int)Build.VERSION.SdkInt <= 22)
            {
                singleTimePicker.CurrentHour = new Java.Lang.Integer(dateTime.Hour);
                singleTimePicker.CurrentMinute = new Java.Lang.Integer(dateTime.Minute);
            }
            else
            {
                singleTimePicker.Hour = dateTime.Hour;
                singleTimePicker.Minute = dateTime.Minute;
            }

            return view;
        }

        /// <summary>
        /// Date-only layout. The picker starts at the parameter's DATE value.
        /// </summary>
        private Android.Views.View LoadDatePikerDialog(LayoutInflater inflater, Android.Views.ViewGroup container)
        {
            Android.Views.View view = inflater.Inflate(Resource.Layout.custom_input_dialog_date_layout, container, false);
            singleDatePicker = view.FindViewById<DatePicker>(Resource.Id.datepicker_single);
            singleDatePicker.DateTime = Parameter.ValueUnion.Value.DATE;
            return view;
        }

        /// <summary>
        /// Two-step layout. The date picker is shown first with the parameter's date, and the time
        /// picker is preset with its hour and minute. ButtonOk_Click swaps the two pickers.
        /// </summary>
        private Android.Views.View LoadDateAndTimePikerDialog(LayoutInflater inflater, Android.Views.ViewGroup container)
        {
            Android.Views.View view = inflater.Inflate(Resource.Layout.custom_input_dialog_date_and_time_layout, container, false);

            System.DateTime dateTime = Parameter.ValueUnion.Value.DATE;

            datePickerComposed = view.FindViewById<DatePicker>(Resource.Id.datepicker_composed);
            datePickerComposed.DateTime = dateTime;
            timePickerComposed = view.FindViewById<TimePicker>(Resource.Id.timepicker_composed);


            if ((int)Build.VERSION.SdkInt <= 22)
            {
                timePickerComposed.CurrentHour = new Java.Lang.Integer(dateTime.Hour);
                timePickerComposed.CurrentMinute = new Java.Lang.Integer(dateTime.Minute);
            }
            else
            {
                timePickerComposed.Hour = dateTime.Hour;
                timePickerComposed.Minute = dateTime.Minute;
            }

            //Initially time is hidden
            timePickerComposed.Visibility = ViewStates.Gone;

            dateTimeLabel = view.FindViewById<CustomFontTextView>(Resource.Id.datetime_select);

            return view;
        }
        /// <summary>
        /// Free-text layout. It starts from the STRING value, or an empty string when ValueUnion is
        /// null.
        /// </summary>
        private Android.Views.View LoadTextPikerDialog(LayoutInflater inflater, Android.Views.ViewGroup container)
        {
            Android.Views.View view = inflater.Inflate(Resource.Layout.custom_input_dialog_text_layout, container, false);

            TextField = view.FindViewById<EditText>(Resource.Id.text_area);
            TextField.Text = Parameter.ValueUnion?.STRING ?? string.Empty;
            // Subscribed after the initial text is set, so the preloaded value is not validated on
            // open.
            TextField.TextChanged += TextField_TextChanged;

            labelError = view.FindViewById<CustomFontTextView>(Resource.Id.text_area_error);
            labelError.Text = string.Empty;

            return view;
        }

        /// <summary>
        /// Numeric keypad layout. Every key, including delete, sign and dot, goes to
        /// ButtonKeyboard_Click, which tells the keys apart by their text.
        /// </summary>
        private Android.Views.View LoadKeyboardDialog(LayoutInflater inflater, Android.Views.ViewGroup container)
        {
            Android.Views.View view = inflater.Inflate(Resource.Layout.custom_input_dialog, container, false);

            labelOutput = view.FindViewById<CustomFontTextView>(Resource.Id.parameter_output);
            labelOutput.Text = Parameter.Value;
            // Subscribed after the initial value is set. Every later change, including
            // UpdateValue, is validated and any error is shown in labelError.
            labelOutput.TextChanged += TextField_TextChanged;

            labelError = view.FindViewById<CustomFontTextView>(Resource.Id.parameter_error);
            labelError.Text = string.Empty;

            var descTv = view.FindViewById<CustomFontTextView>(Resource.Id.parameter_uom);
            descTv.Text = Parameter.UoMSymbol;

            AssignKeyboardNumbersControls(view, ButtonKeyboard_Click);

            buttonFuncDelete = view.FindViewById<Button>(Resource.Id.button_delete);
            buttonFuncDelete.Click += ButtonKeyboard_Click;

            buttonFuncSign = view.FindViewById<Rendarel.Droid.CustomControls.CustomFontButton>(Resource.Id.button_sign);
            buttonFuncSign.Enabled = false;
            buttonFuncSign.Click += ButtonKeyboard_Click;
            // The sign key is enabled only for signed-integer and real kinds. The dot key is
            // enabled only for real kinds.
            if (Parameter.DataKind.MatchWith(DataKind.AnySignedInt) || Parameter.DataKind.MatchWith(DataKind.Real))
            {
                buttonFuncSign.Enabled = true;
                buttonFuncSign.SetTextColor(((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_Button_EnabledColor"]).ToAndroid());
            }
            else
            {
                buttonFuncSign.Enabled = false;
                buttonFuncSign.SetTextColor(((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_Button_DisabledColor"]).ToAndroid());
            }

            buttonFuncDot = view.FindViewById<Rendarel.Droid.CustomControls.CustomFontButton>(Resource.Id.button_dot);
            buttonFuncDot.Click += ButtonKeyboard_Click;
            if (Parameter.DataKind.MatchWith(DataKind.Real))
            {
                buttonFuncDot.Enabled = true;
                buttonFuncDot.SetTextColor(((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_Button_EnabledColor"]).ToAndroid());
            }
            else
            {
                buttonFuncDot.Enabled = false;
                buttonFuncDot.SetTextColor(((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_Button_DisabledColor"]).ToAndroid());
            }
            return view;
        }

        /// <summary>
        /// Duration layout with three unit buttons showing HH, MM and SS. The digit keys fill
        /// durationBuffer, and tapping a unit button moves the insertion point to that unit.
        /// </summary>
        private Android.Views.View LoadDurationDialog(LayoutInflater inflater, Android.Views.ViewGroup container)
        {
            Android.Views.View view = inflater.Inflate(Resource.Layout.custom_input_dialog_timespan_picker, container, false);

            AssignKeyboardNumbersControls(view, ButtonDurationKeyboard_Click);

            buttonDurationFuncDelete = view.FindViewById<ImageButton>(Resource.Id.button_delete);
            buttonDurationFuncDelete.Click += ButtonDurationDelete_Click;

            //HH
            buttonHours = view.FindViewById<Rendarel.Droid.CustomControls.CustomFontButton>(Resource.Id.button_hh);
            buttonHours.Click += ButtonHours_Click;
            //MM
            buttonMinutes = view.FindViewById<Rendarel.Droid.CustomControls.CustomFontButton>(Resource.Id.button_mm);
            buttonMinutes.Click += ButtonMinutes_Click;
            //SS
            buttonSeconds = view.FindViewById<Rendarel.Droid.CustomControls.CustomFontButton>(Resource.Id.button_ss);
            buttonSeconds.Click += ButtonSeconds_Click;

            //Initially shows the current duration (its value is in ms; the keys type no sign)
            TimeSpan duration = TimeSpan.FromMilliseconds(Math.Max(0, Parameter.ValueUnion?.LINT ?? 0));
            int hours = (int)duration.TotalHours;
            // Splits the current value into six digits. For example, 3 723 000 ms is 1 h 2 min 3
            // s, which gives {0,1,0,2,0,3} and shows 01 02 03. durationBufferIndex stays 0, so
            // typing overwrites from the hours tens digit.
            durationBuffer = new int[6] { hours / 10, hours % 10, duration.Minutes / 10, duration.Minutes % 10, duration.Seconds / 10, duration.Seconds % 10 };
            UpdateDurationValues();

            return view;
        }

        /// <summary>
        /// Shared by the keypad and duration layouts. Both layouts must contain button_0 to
        /// button_9, and each press goes to the given handler.
        /// </summary>
        private void AssignKeyboardNumbersControls(Android.Views.View view, EventHandler EventHandler)
        {
            var button1 = view.FindViewById<Rendarel.Droid.CustomControls.CustomFontButton>(Resource.Id.button_1);
            var button2 = view.FindViewById<Rendarel.Droid.CustomControls.CustomFontButton>(Resource.Id.button_2);
            var button3 = view.FindViewById<Rendarel.Droid.CustomControls.CustomFontButton>(Resource.Id.button_3);
            var button4 = view.FindViewById<Rendarel.Droid.CustomControls.CustomFontButton>(Resource.Id.button_4);
            var button5 = view.FindViewById<Rendarel.Droid.CustomControls.CustomFontButton>(Resource.Id.button_5);
            var button6 = view.FindViewById<Rendarel.Droid.CustomControls.CustomFontButton>(Resource.Id.button_6);
            var button7 = view.FindViewById<Rendarel.Droid.CustomControls.CustomFontButton>(Resource.Id.button_7);
            var button8 = view.FindViewById<Rendarel.Droid.CustomControls.CustomFontButton>(Resource.Id.button_8);
            var button9 = view.FindViewById<Rendarel.Droid.CustomControls.CustomFontButton>(Resource.Id.button_9);
            var button0 = view.FindViewById<Rendarel.Droid.CustomControls.CustomFontButton>(Resource.Id.button_0);

            StyleButton(button1);
            StyleButton(button2);
            StyleButton(button3);
            StyleButton(button4);
            StyleButton(button5);
            StyleButton(button6);
            StyleButton(button7);
            StyleButton(button8);
            StyleButton(button9);
            StyleButton(button0);


            button1.Click += EventHandler;
            button2.Click += EventHandler;
            button3.Click += EventHandler;
            button4.Click += EventHandler;
            button5.Click += EventHandler;
            button6.Click += EventHandler;
            button7.Click += EventHandler;
            button8.Click += EventHandler;
            button9.Click += EventHandler;
            button0.Click += EventHandler;
        }

        #endregion Control loading

        #region Controls styling

        /// <summary>
        /// Gives a button the same pressed, disabled and enabled text colors as the dialog's OK and
        /// cancel buttons.
        /// </summary>
        private void StyleButton(Button button)
        {
            var states = new int[][] {
                new int[]{ Android.Resource.Attribute.StatePressed},//pressed
                new int[]{ -Android.Resource.Attribute.StateEnabled},//disabled
                new int[]{Android.Resource.Attribute.StateEnabled},//enabled
            };
            var colors = new int[] {
                ((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_Button_PressedColor"]).ToAndroid(),//pressed
                ((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_Button_DisabledColor"]).ToAndroid(),//disabled
                ((Color)Xamarin.Forms.Application.Current.Resources["CustomInputDialog_Button_EnabledColor"]).ToAndroid(),//enabled
            };
            button.SetTextColor(new ColorStateList(states, colors));
        }

        #endregion Controls styling

        #region Helper methods

        /// <summary>
        /// Reads the value from whichever control the loaded layout created and passes it as a
        /// string to SetParameterValue. The checks are independent, but only one of them can match,
        /// because each Load method fills a different set of fields.
        /// </summary>
        private void SetVariableFromView()
        {
            // Writes nothing while the parameter already reports an error on its Value property.
            if (Parameter.GetPropertyError("Value") != null)
                return;

            String output = string.Empty;

            if (selectListView != null)
                output = this.selectedValue;
            //get TextField and try to parse to double
            if (TextField != null)
                output = TextField.Text;
            //get SingleLine
            if (labelOutput != null)
                output = labelOutput.Text;
            //get DateAndTime
            if (datePickerComposed != null)
            {
                DateTime date = datePickerComposed.DateTime;
                TimeSpan time;
                if ((int)Build.VERSION.SdkInt <= 22)
                {
                    time = new TimeSpan(int.Parse(timePickerComposed.CurrentHour.ToString()), int.Parse(timePickerComposed.CurrentMinute.ToString()), 0);
                }
                else
                {
                    time = new TimeSpan(timePickerComposed.Hour, timePickerComposed.Minute, 0);
                }
                DateTime composedDate = new DateTime(date.Year, date.Month, date.Day, time.Hours, time.Minutes, time.Seconds);
                // Combines the picked date with the picked hour and minute, with seconds always 0.
                // For example, 5 March 2024 at 14:05 gives "2024-03-05-14:05:00".
                output = composedDate.ToString("yyyy-MM-dd-HH:mm:ss");
            }
            //get Time
            if (singleTimePicker != null)
            {
                TimeSpan time;
                if ((int)Build.VERSION.SdkInt <= 22)
                {
                    time = new TimeSpan(int.Parse(singleTimePicker.CurrentHour.ToString()), int.Parse(singleTimePicker.CurrentMinute.ToString()), 0);
                }
                else
                {
                    time = new TimeSpan(singleTimePicker.Hour, singleTimePicker.Minute, 0);
                }
                var today = DateTime.Today;
                today = today.Add(time);
                // Today's date is only used to format the picked time. For example, 9:07 gives
                // "09:07:00".
                output = today.ToString("HH:mm:ss");
            }
            //get Date
            if (singleDatePicker != null)
            {
                DateTime date = singleDatePicker.DateTime;
                output = date.ToString("yyyy-MM-dd");
            }
            //get Bool
            if (switchBool != null)
            {
                // Gives "True" or "False".
                output = switchBool.Checked.ToString();
            }
            //get Duration
            if (buttonHours != null && buttonMinutes != null && buttonSeconds != null)
            {
                // Rebuilds the duration from the two-digit texts of the unit buttons. For example,
                // "01", "02" and "03" give "01:02:03" in the invariant "c" format.
                var timeSpan = new TimeSpan(Convert.ToInt16(buttonHours.Text), Convert.ToInt16(buttonMinutes.Text), Convert.ToInt16(buttonSeconds.Text));
                output = timeSpan.ToString("c", CultureInfo.InvariantCulture);
            }

            mobileWorkspace.SetParameterValue(Parameter, output);
        }

        private void HideKeyboard(Android.Views.View pView)
        {
            // Hides the soft keyboard that is attached to the given view's window.
            InputMethodManager inputMethodManager = (InputMethodManager)CrossCurrentActivity.Current.Activity.GetSystemService(Context.InputMethodService);
            inputMethodManager.HideSoftInputFromWindow(pView.WindowToken, HideSoftInputFlags.None);
        }

        //Function to change selected metrict for duration
        private void StyleSelectedDurationMetric(Rendarel.Droid.CustomControls.CustomFontButton button = null)
        {
            //reset button styles
            buttonHours.SetTextColor(Android.Graphics.Color.ParseColor("#94aad2"));
            buttonMinutes.SetTextColor(Android.Graphics.Color.ParseColor("#94aad2"));
            buttonSeconds.SetTextColor(Android.Graphics.Color.ParseColor("#94aad2"));

            //set if button is not null
            if (button != null)
            {
                //change text color to white
                button.SetTextColor(Android.Graphics.Color.ParseColor("#D8DBE7"));
            }
            else
            {
                // With no button given, highlights the unit that holds the current buffer slot.
                // Slots 0-1 (and -1) highlight hours, 2-3 highlight minutes, and 4-6 highlight
                // seconds; the full state, 6, still highlights seconds.
                switch (durationBufferIndex)
                {
                    case -1:
                    case 0:
                    case 1:
                        buttonHours.SetTextColor(Android.Graphics.Color.ParseColor("#D8DBE7"));
                        break;
                    case 2:
                    case 3:
                        buttonMinutes.SetTextColor(Android.Graphics.Color.ParseColor("#D8DBE7"));
                        break;
                    case 4:
                    case 5:
                    case 6:
                        buttonSeconds.SetTextColor(Android.Graphics.Color.ParseColor("#D8DBE7"));
                        break;
                }
            }
        }

        //Shows duration values
        private void UpdateDurationValues()
        {
            // Writes the buffer into the three unit buttons. SetVariableFromView later reads the
            // value back from those button texts.
            buttonHours.Text = String.Format($"{durationBuffer[0]}{durationBuffer[1]}");
            buttonMinutes.Text = String.Format($"{durationBuffer[2]}{durationBuffer[3]}");
            buttonSeconds.Text = String.Format($"{durationBuffer[4]}{durationBuffer[5]}");

            StyleSelectedDurationMetric();
        }

        /// <summary>
        /// Sets the keypad display, which triggers validation through TextChanged. labelOutput
        /// exists only in the keypad layout.
        /// </summary>
        public void UpdateValue(String value)
        {
            labelOutput.Text = value;
        }

        /// <summary>
        /// Focuses the view and forces the soft keyboard open. OnCreateView calls this only for the
        /// free-text layout.
        /// </summary>
        public void ShowKeyboard(Android.Views.View view)
        {
            view.RequestFocus();
            InputMethodManager inputMethodManager = (InputMethodManager)CrossCurrentActivity.Current.Activity.GetSystemService(Context.InputMethodService);
            inputMethodManager.ShowSoftInput(view, ShowFlags.Forced);
            inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
        }

        #endregion Helper methods

        #region Click callbacks

        /// <summary>
        /// Moves the row highlight and stores the key of the tapped entry. It picks the dictionary
        /// the same way LoadSelectDialog did, so a row's position maps to the same entry.
        /// </summary>
        private void SelectListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (e != null)
            {
                var listAdapter = this.selectListView.Adapter as CustomSelectListAdapter;
                if (listAdapter != null)
                {
                    listAdapter.SelectedIndex = (int)e.Position;
                    listAdapter.NotifyDataSetChanged();
                }
                selectedValue = Parameter.MultistateLabels.ContainsKey(mobileWorkspace.ActiveLanguage.Name) ? Parameter.MultistateLabels[mobileWorkspace.ActiveLanguage.Name].ElementAt((int)e.Position).Key : Parameter.MultistateLabels["DEFAULT"].ElementAt((int)e.Position).Key;
            }
        }

        /// <summary>
        /// Shared by the keypad display and the text field. It validates whichever of them exists,
        /// and an empty error text clears the message.
        /// </summary>
        private void TextField_TextChanged(object sender, TextChangedEventArgs e)
        {
            string validationErrorText = null;
            if (labelOutput != null)
            {
                ParametersHelpers.IsValidValueForVariable(Parameter, labelOutput.Text, true, out validationErrorText);
            }
            else if (TextField != null)
            {
                ParametersHelpers.IsValidValueForVariable(Parameter, TextField.Text, true, out validationErrorText);
            }
            else
                validationErrorText = string.Empty;

            labelError.Text = validationErrorText;
        }

        /// <summary>
        /// Builds the new keypad text from the current text and the key pressed, then shows it
        /// through UpdateValue.
        /// </summary>
        private void ButtonKeyboard_Click(object sender, EventArgs e)
        {
            Button bt = sender as Button;

            //current output
            string output = labelOutput.Text ?? string.Empty;

            //placeholder for output
            String placeholder = output;

            //If Button is delete, remove last character
            if (String.IsNullOrWhiteSpace(bt.Text))
            {
                // The delete key is the one with blank text. It removes the last character and
                // leaves an empty display empty.
                placeholder = placeholder.Substring(0, output.Length > 0 ? output.Length - 1 : 0);
            }
            else if (bt.Text == "+/-")
            {
                if (output.Length > 0)
                {
                    if (output[0] == '-')
                    {
                        // Toggles a leading minus. For example, "-12" becomes "12", "12" becomes
                        // "-12", and an empty display becomes "-".
                        placeholder = output.Substring(1, labelOutput.Text.Length - 1);
                    }
                    else
                    {
                        placeholder = '-' + placeholder;
                    }
                }
                else
                {
                    placeholder = "-";
                }
            }
            else if (bt.Text == ".")
            {
                if (string.IsNullOrWhiteSpace(output))
                {
                    // A dot on an empty display gives "0.". A second dot is ignored.
                    placeholder = "0.";
                }
                else
                {
                    if (!output.Contains("."))
                    {
                        placeholder += '.';
                    }
                }
            }
            else
            {
                if (isFirstInput)
                {
                    // The first key press replaces the preloaded value. For example, a value of 12
                    // followed by pressing 5 gives "5", and then pressing 3 gives "53".
                    placeholder = bt.Text;
                }
                else
                {
                    // Digits are appended only while the text is shorter than 7 characters. The
                    // sign and dot keys do not check this length.
                    if (output.Length < 7)
                    {
                        placeholder += bt.Text;
                    }
                }
            }

            // Cleared after any first key, not only a digit. So if sign, dot or delete is pressed
            // first, the next digit is appended.
            if (isFirstInput)
                isFirstInput = false;

            //set variable value
            UpdateValue(placeholder);
        }

        /// <summary>
        /// Writes the pressed digit into the current slot and advances the slot. Once all six slots
        /// are filled (index 6), further digits are ignored until delete moves the index back.
        /// </summary>
        private void ButtonDurationKeyboard_Click(object sender, EventArgs e)
        {
            Rendarel.Droid.CustomControls.CustomFontButton bt = sender as Rendarel.Droid.CustomControls.CustomFontButton;
            if (bt == null)
                return;

            // A negative index means the buffer was fully cleared. The next digit goes back to the
            // hours tens slot.
            if (durationBufferIndex < 0)
                durationBufferIndex = 0;

            if (durationBufferIndex < 6)
            {
                //assign clicked value
                durationBuffer[durationBufferIndex] = Convert.ToInt16(bt.Text);
                // A typed digit ends the unit selection, so a later delete no longer steps forward
                // first.
                selectedDurationMeasure = false;

                //go next
                durationBufferIndex++;

                //change values
                UpdateDurationValues();
            }
        }

        /// <summary>
        /// Zeroes the digit at the current index and steps the index back. The unit highlight
        /// follows the new index.
        /// </summary>
        private void ButtonDurationDelete_Click(object sender, EventArgs e)
        {
            var img = new ImageButton(CrossCurrentActivity.Current.Activity);
            if (sender is ImageButton)
            {
                ((ImageButton)sender).Tag = "pressed deleted";

            }
            //ensure max index to last duration value
            if (selectedDurationMeasure)
            {
                // After a unit button is tapped, delete first steps to that unit's second digit.
                // For example, tapping Minutes sets index 2, and delete then zeroes slot 3 and
                // leaves index 2.
                durationBufferIndex++;
                selectedDurationMeasure = false;
            }

            // Caps the index at the last slot, so delete in the full state (6) clears the seconds
            // units digit.
            durationBufferIndex = durationBufferIndex > 5 ? 5 : durationBufferIndex;

            //Cancel last inserted value
            if (durationBufferIndex > -1)
            {
                // At -1 the buffer is already all zeros, and the press does nothing.
                durationBuffer[durationBufferIndex] = 0;
                durationBufferIndex--;
                UpdateDurationValues();
            }
        }

        /// <summary>
        /// A cancel label closes the dialog without saving. In the time step, the negative button
        /// shows "DATE" instead, and pressing it returns to the date picker.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            if (negativeButton.Text == ApplicaStrings.Cancel)
            {
                if (TextField != null)
                    HideKeyboard(TextField);
                Dismiss();
            }

            if (datePickerComposed != null)
            {
                negativeButton.SetTextKeepState(ApplicaStrings.Cancel);
                positiveButton.SetTextKeepState(ApplicaStrings.Next);
                datePickerComposed.Visibility = ViewStates.Visible;
                timePickerComposed.Visibility = ViewStates.Gone;
                dateTimeLabel.Text = "SELECT DATE";
            }
        }

        /// <summary>
        /// With the label OK, this saves and closes. With the label Next (the date step of the
        /// date-and-time layout), it switches to the time step.
        /// </summary>
        private void ButtonOk_Click(object sender, EventArgs e)
        {
            if (positiveButton.Text == ApplicaStrings.Ok)
            {
                string errorMessage;
                // Only the keypad value is checked again here. An invalid number shows its error
                // and keeps the dialog open.
                if (!Parameter.IsMultistate && labelOutput != null && !ParametersHelpers.IsValidValueForVariable(Parameter, labelOutput.Text, true, out errorMessage))
                {
                    if (labelError != null)
                        labelError.Text = errorMessage;
                    return;
                }

                SetVariableFromView();

                if (TextField != null)
                    HideKeyboard(TextField);

                Dismiss();
            }


            // Switches the composed layout to its time step. The positive button becomes OK and
            // the negative button becomes "DATE", so CancelButton_Click goes back instead of
            // closing.
            if (datePickerComposed != null && timePickerComposed != null && dateTimeLabel != null)
            {
                positiveButton.SetTextKeepState(ApplicaStrings.Ok);
                negativeButton.SetTextKeepState("DATE");

                //display time picker
                datePickerComposed.Visibility = ViewStates.Gone;
                timePickerComposed.Visibility = ViewStates.Visible;

                selectedDateComposed = true;

                dateTimeLabel.Text = "SELECT TIME";
            }
        }

        /// <summary>
        /// Moves the insertion point to the seconds tens digit and highlights the seconds unit. The
        /// Minutes and Hours handlers below do the same for slots 2 and 0.
        /// </summary>
        private void ButtonSeconds_Click(object sender, EventArgs e)
        {
            durationBufferIndex = 4;
            selectedDurationMeasure = true;
            StyleSelectedDurationMetric(buttonSeconds);
        }

        private void ButtonMinutes_Click(object sender, EventArgs e)
        {
            durationBufferIndex = 2;
            selectedDurationMeasure = true;
            StyleSelectedDurationMetric(buttonMinutes);
        }

        private void ButtonHours_Click(object sender, EventArgs e)
        {
            durationBufferIndex = 0;
            selectedDurationMeasure = true;
            StyleSelectedDurationMetric(buttonHours);
        }

        #endregion Click callbacks
    }
}
