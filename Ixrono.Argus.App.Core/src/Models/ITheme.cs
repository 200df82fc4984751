/*
 * Declares a read-only visual theme. String members hold icon and image values, and
 * System.Drawing.Color members hold colours. Because System.Drawing.Color is used, this interface
 * depends on no UI toolkit type.
 */
using System.Drawing;

namespace Ixrono.Argus.App.Core.Models
{
    /// <summary>
    /// Every member is get-only, so no one can change a theme through this interface.
    /// IThemeService.Theme exposes one instance, and another theme means supplying a different
    /// ITheme implementation.
    /// </summary>
    public interface ITheme
    {
        /// <summary>
        /// The two login backgrounds are separate corners, so a theme can give each corner its own
        /// string.
        /// </summary>
        string LoginBackgroundTopRight { get; }
        string LoginBackgroundBottomLeft { get; }
        string Logo { get; }
        string LogOutIcon { get; }
        string MenuIcon { get; }
        string RefreshIcon { get; }
        string ArrowRightIcon { get; }
        string CloseIcon { get; }
        /// <summary>
        /// Tour tab icons come in Active and Inactive pairs for MyTours and AllTours, and an
        /// implementer must supply every member of each pair.
        /// </summary>
        string MyToursActive { get; }
        string MyToursInactive { get; }
        string AllToursActive { get; }
        string AllToursInactive { get; }
        string TourFilterIcon { get; }
        string SettingsMenuIcon { get; }
        string SettingsIcon { get; }
        string FollowMeIcon { get; }
        string BackIcon { get; }
        /// <summary>
        /// CheckboxImage and CheckboxCheckedImage form a state pair. CheckboxMarkedIcon,
        /// CheckboxEmptyIcon and CheckboxIconSmall are separate members.
        /// </summary>
        string CheckboxImage { get; }
        string CheckboxCheckedImage { get; }
        string CheckboxIconSmall { get; }
        string ReopenIcon { get; }
        string NotesIcon { get; }
        string TourFinishedIcon { get; }
        string TourChangedIcon { get; }
        string ActivityCancelledIcon { get; }
        string NavigateIcon { get; }
        string QuestionMarkIcon { get; }
        string ScanIcon { get; }
        string ErrorMessageIcon { get; }
        string ListViewIcon { get; }
        /// <summary>
        /// FlashOnIcon and FlashOffIcon are a toggle pair.
        /// </summary>
        string FlashOnIcon { get; }
        string FlashOffIcon { get; }
        string CheckboxMarkedIcon { get; }
        string CheckboxEmptyIcon { get; }
        string CreateTourIcon { get; }
        string PictureIcon { get; }
        string SignatureIcon { get; }
        /// <summary>
        /// SignatureIcon and SignatureAddedIcon tell the empty and added states apart by name.
        /// </summary>
        string SignatureAddedIcon { get; }
        string CheckGreen { get; }
        string CameraIcon { get; }
        string EditIcon { get; }
        string DeleteIcon { get; }
        string DeleteTrashcanIcon { get; }
        string GreyListViewIcon { get; }
        string MessageIcon { get; }
        string SendMessageIcon { get; }
        string PhoneIcon { get; }
        string HighPriorityMessageIcon { get; }
        string ArrowSmallRightIcon { get; }
        string ShadowImage { get; }

        /// <summary>
        /// System.Drawing.Color is a struct, so these properties can never return null.
        /// default(Color) equals Color.Empty, which an implementer can return when there is no
        /// colour.
        /// </summary>
        Color NavigationBarGreen { get; }
        Color NavigationBarBlue { get; }
        Color ErrorBackgroundColor { get; }
        Color ItemCountBackgroundColor { get; }

        /// <summary>
        /// FollowMeActiveImage is a string placed among the colours, next to the other
        /// FollowMeActive members.
        /// </summary>
        string FollowMeActiveImage { get; }
        Color FollowMeActiveBackgroundColor { get; }
        Color FollowMeActiveTitleColor { get; }
        Color MainColor { get; }
        Color ListBackgroundColor { get; }
        Color DefaultBackgroundColor { get; }
        Color BorderColor { get; }
        Color DarkBorderColor { get; }
        Color NotificationColor { get; }
        Color BackButtonHightlightColor { get; }

        /// <summary>
        /// Text colours run from main to tertiary and then to named hues.
        /// </summary>
        Color MainTextColor { get; }
        Color SecondaryTextColor { get; }
        Color TertiaryTextColor { get; }
        Color BlueTextColor { get; }
        Color GreenTextColor { get; }
        Color RedTextColor { get; }
        Color OrangeTextColor { get; }
        Color RouteTextColor { get; }
        Color GreyTextColor { get; }
        Color WhiteTextColor { get; }
        Color LightGreyTextColor { get; }

        /// <summary>
        /// Checkbox colours are split into border and background, each with a normal and a checked
        /// variant.
        /// </summary>
        Color CheckboxBorderColor { get; }
        Color CheckboxCheckedBorderColor { get; }
        Color CheckboxBackgroundColor { get; }
        Color CheckboxCheckedBackgroundColor { get; }
        Color DefaultImageButtonColor { get; }
        Color ShadowColor { get; }

        /// <summary>
        /// Main buttons share one text colour and one border colour, and have green, red and blue
        /// backgrounds plus separate bordered and shadow colours.
        /// </summary>
        Color MainButtonTextColor { get; }
        Color MainButtonBorderColor { get; }
        Color MainButtonGreenBackgroundColor { get; }
        Color MainButtonRedBackgroundColor { get; }
        Color MainButtonBlueBackgroundColor { get; }
        Color MainButtonBorderedColor { get; }
        Color MainButtonShadowColor { get; }
        Color DefaultTextFieldBackgroundColor { get; }
        Color PlaceholderTextColor { get; }

        /// <summary>
        /// Tabs have active and inactive colours over one shared background.
        /// </summary>
        Color TabActiveColor { get; }
        Color TabInactiveColor { get; }
        Color TabBackground { get; }

        Color SendMessageButtonBackgroundColor { get; }
        Color FooterBackgroundColor { get; }
        Color PhoneButtonBackgroundColor { get; }
        Color PhoneButtonBorderColor { get; }
        Color CloseButtonBorderColor { get; }
        Color CloseButtonBackgroundColor { get; }
        Color CloseButtonTextColor { get; }
        Color RedBackgroundColor { get; }
        Color LightBlueBackgroundColor { get; }
        Color OrangeBackgroundColor { get; }
        Color LightGreyBackgroundColor { get; }
        Color WhiteBackGroundColor { get; }
        /// <summary>
        /// The last three members are icon strings again, declared after the colour block.
        /// </summary>
        string StopOptionsIcon { get; }
        string AddTaskIcon { get; }
        string AssistanceIcon { get; }
    }
}
