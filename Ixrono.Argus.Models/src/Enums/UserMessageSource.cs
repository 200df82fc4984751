/*
 * Sources 0 to 4; Tablet aliases App and Backend aliases CMS.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum UserMessageSource
  {
    Unknown,
    CMS,
    App,
    External,
    History,
    Tablet = App,
    Backend = CMS,
  }
}
