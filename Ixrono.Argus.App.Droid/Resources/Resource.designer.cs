// Resource ids of 004 as aapt numbers them from Resources/** (.ci/check-resources checks the names).

namespace Ixrono.Argus.App.Droid
{
	public partial class Resource
	{
		public partial class Animation
		{
			public const int abc_fade_out = 0x7f050000;
			public const int abc_grow_fade_in_from_bottom = 0x7f050001;
			public const int fast_slide_in_bottom = 0x7f050002;
			public const int fast_slide_out_bottom = 0x7f050003;
			public const int fast_slide_out_top = 0x7f050004;
		}

		public partial class Color
		{
			public const int cardFrameColor = 0x7f060000;
			public const int cardViewGrey = 0x7f060001;
			public const int lightLayout = 0x7f060002;
			public const int purple2 = 0x7f060003;
			public const int scanCardViewGreen = 0x7f060004;
		}

		public partial class Drawable
		{
			public const int flashlight_off = 0x7f020000;
			public const int flashlight_on = 0x7f020001;
			public const int ic_action_accepted_tours = 0x7f020002;
			public const int ic_action_open_tours = 0x7f020003;
			public const int ic_flash_off_white = 0x7f020004;
			public const int ic_flash_on_white = 0x7f020005;
			public const int ic_hamburger = 0x7f020006;
			public const int ic_launcher = 0x7f020007;
			public const int ic_stat_notifications = 0x7f020008;
			public const int map_rollover_incident_accident = 0x7f020009;
			public const int map_rollover_incident_accident_warning = 0x7f02000a;
			public const int map_rollover_incident_disabled_vehicle = 0x7f02000b;
			public const int map_rollover_incident_hazard = 0x7f02000c;
			public const int map_rollover_incident_obstruction = 0x7f02000d;
			public const int round_cornered_field_error = 0x7f02000e;
			public const int round_cornered_field_secondarybackgroundcolor = 0x7f02000f;
		}

		public partial class Font
		{
			public const int arial_regular = 0x7f030000;
		}

		public partial class Id
		{
			public const int toolBar = 0x7f080000;
			public const int tvHelp = 0x7f080001;
			public const int tvDisclaimer = 0x7f080002;
			public const int tvTerms = 0x7f080003;
			public const int main_layout = 0x7f080004;
			public const int border = 0x7f080005;
			public const int label = 0x7f080006;
			public const int image_view = 0x7f080007;
			public const int action_button = 0x7f080008;
			public const int backButton = 0x7f080009;
			public const int toolbarTitle = 0x7f08000a;
			public const int scannedLabelsRecyclerView = 0x7f08000b;
			public const int completeListButton = 0x7f08000c;
			public const int scannerLayout = 0x7f08000d;
			public const int overLay = 0x7f08000e;
			public const int footerAndHeader = 0x7f08000f;
			public const int scanTextView = 0x7f080010;
			public const int toggleFlashButton = 0x7f080011;
			public const int scanLabelValueEditText = 0x7f080012;
			public const int showScanLabelListButton = 0x7f080013;
			public const int totalTextView = 0x7f080014;
			public const int totalScanned = 0x7f080015;
			public const int completeButton = 0x7f080016;
			public const int mainlayer = 0x7f080017;
			public const int overlay = 0x7f080018;
			public const int BackImageButton = 0x7f080019;
			public const int custom_button_ex = 0x7f08001a;
			public const int glyph = 0x7f08001b;
			public const int input_text = 0x7f08001c;
			public const int clear_btn = 0x7f08001d;
			public const int EulaViewContent = 0x7f08001e;
			public const int EulaViewDisclaimerText = 0x7f08001f;
			public const int EulaViewAccept = 0x7f080020;
			public const int ListRowScanCode = 0x7f080021;
			public const int ListRowDelete = 0x7f080022;
			public const int menu = 0x7f080023;
			public const int tvSuboptionsHeader = 0x7f080024;
			public const int btnCancel = 0x7f080025;
			public const int titleTextView = 0x7f080026;
			public const int headerTextView = 0x7f080027;
			public const int idInformationTextView = 0x7f080028;
			public const int idInformationEditText = 0x7f080029;
			public const int signatureTextView = 0x7f08002a;
			public const int refreshSignatureButton = 0x7f08002b;
			public const int signPad = 0x7f08002c;
			public const int btnSave = 0x7f08002d;
			public const int tabIcon = 0x7f08002e;
			public const int tabTitle = 0x7f08002f;
			public const int editTextView = 0x7f080030;
			public const int edit_text = 0x7f080031;
			public const int validation_message = 0x7f080032;
			public const int ToolbarMenuToolbar = 0x7f080033;
			public const int fragment_mytour_tabs = 0x7f080034;
			public const int fragment_mytour_viewPager = 0x7f080035;
			public const int mapNextLocation = 0x7f080036;
			public const int mapFutureLocations = 0x7f080037;
			public const int mapTourUpdates = 0x7f080038;
			public const int messagesview = 0x7f080039;
			public const int NoteEditText = 0x7f08003a;
		}

		public partial class Layout
		{
			public const int activity_details = 0x7f040000;
			public const int activity_ecmrconfirm = 0x7f040001;
			public const int activity_finishtour = 0x7f040002;
			public const int activity_login = 0x7f040003;
			public const int activity_settings = 0x7f040004;
			public const int activity_tourdetails = 0x7f040005;
			public const int activity_validation = 0x7f040006;
			public const int activity_yesnodialog = 0x7f040007;
			public const int add_document = 0x7f040008;
			public const int AddCargoPopupView = 0x7f040009;
			public const int CargoLabelScanListView = 0x7f04000a;
			public const int CargoLabelScanView = 0x7f04000b;
			public const int CargoScanView = 0x7f04000c;
			public const int custom_scanner = 0x7f04000d;
			public const int custom_usermessage = 0x7f04000e;
			public const int EulaView = 0x7f04000f;
			public const int MenuView = 0x7f040022;
			public const int notification_messagesuboptions = 0x7f040023;
			public const int ResourceTypeTours = 0x7f040024;
			public const int SignOnGlassView = 0x7f040025;
			public const int tab_header_view = 0x7f040026;
			public const int TourScanListView = 0x7f040027;
			public const int TourScanView = 0x7f040028;
			public const int validation_edit_text = 0x7f040029;
			public const int validation_multiline_edit_text = 0x7f04002a;
			public const int view_all_user_messag = 0x7f04002b;
			public const int view_cargo_list = 0x7f04002c;
			public const int view_main = 0x7f04002d;
			public const int view_map = 0x7f04002e;
			public const int view_select_vehicle = 0x7f04002f;
			public const int view_sub_settings = 0x7f040030;
			public const int view_user_messag = 0x7f040031;
		}

		public partial class Style
		{
			public const int Dialog = 0x7f070003;
		}
	}
}
