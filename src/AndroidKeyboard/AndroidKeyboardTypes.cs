/*
 * Integer constants for configuring an Android soft keyboard: how the window adjusts, which
 * keyboard class to show, and the variations and flags for each class. The class, variation and
 * flag values sit in separate bit ranges, so one of each can be OR-ed into a single input-type
 * integer. Classes are below 0x10, variations step by 0x10, and flags start at 0x1000.
 */
namespace AndroidKeyboard
{
    public enum InputAdjustType
    {
        SOFT_INPUT_ADJUST_PAN = 0,
        SOFT_INPUT_ADJUST_RESIZE = 1,
    }

    public enum KeyboardClass
    {
        TYPE_CLASS_TEXT = 1,
        TYPE_CLASS_NUMBER = 2,
        TYPE_CLASS_PHONE = 3,
        TYPE_CLASS_DATETIME = 4,
    }

    public enum TYPE_DATETIME_VARIATION
    {
        TYPE_DATETIME_VARIATION_NORMAL = 0x00,
        TYPE_DATETIME_VARIATION_DATE = 0x10,
        TYPE_DATETIME_VARIATION_TIME = 0x20,
    }

    /// <summary>
    /// Number flags and number variations share this enum. SIGNED | DECIMAL | PASSWORD gives 0x3010
    /// with no overlap, and None and TYPE_NUMBER_VARIATION_NORMAL are both 0.
    /// </summary>
    public enum TYPE_NUMBER_FLAG
    {
        None = 0,
        TYPE_NUMBER_FLAG_SIGNED = 0x1000,
        TYPE_NUMBER_FLAG_DECIMAL = 0x2000,
        TYPE_NUMBER_VARIATION_NORMAL = 0x00,
        TYPE_NUMBER_VARIATION_PASSWORD = 0x10,
    }

    public enum TYPE_TEXT_FLAG
    {
        None = 0,
        TYPE_TEXT_FLAG_CAP_CHARACTERS = 0x1000,
        TYPE_TEXT_FLAG_CAP_WORDS = 0x2000,
        TYPE_TEXT_FLAG_CAP_SENTENCES = 0x4000,
        TYPE_TEXT_FLAG_AUTO_CORRECT = 0x8000,
        TYPE_TEXT_FLAG_AUTO_COMPLETE = 0x10000,
        TYPE_TEXT_FLAG_MULTI_LINE = 0x20000,
        TYPE_TEXT_FLAG_IME_MULTI_LINE = 0x40000,
        TYPE_TEXT_FLAG_NO_SUGGESTIONS = 0x80000,
    }

    /// <summary>
    /// Variations are whole values, not bits. URI | EMAIL_ADDRESS gives 0x30, which is
    /// EMAIL_SUBJECT, so a value holds only one variation.
    /// </summary>
    public enum TYPE_TEXT_VARIATION
    {
        TYPE_TEXT_VARIATION_NORMAL = 0x00,
        TYPE_TEXT_VARIATION_URI = 0x10,
        TYPE_TEXT_VARIATION_EMAIL_ADDRESS = 0x20,
        TYPE_TEXT_VARIATION_EMAIL_SUBJECT = 0x30,
        TYPE_TEXT_VARIATION_SHORT_MESSAGE = 0x40,
        TYPE_TEXT_VARIATION_LONG_MESSAGE = 0x50,
        TYPE_TEXT_VARIATION_PERSON_NAME = 0x60,
        TYPE_TEXT_VARIATION_POSTAL_ADDRESS = 0x70,
        TYPE_TEXT_VARIATION_PASSWORD = 0x80,
        TYPE_TEXT_VARIATION_VISIBLE_PASSWORD = 0x90,
        TYPE_TEXT_VARIATION_WEB_EDIT_TEXT = 0xA0,
        TYPE_TEXT_VARIATION_FILTER = 0xB0,
        TYPE_TEXT_VARIATION_PHONETIC = 0xC0,
        TYPE_TEXT_VARIATION_WEB_EMAIL_ADDRESS = 0xD0,
        TYPE_TEXT_VARIATION_WEB_PASSWORD = 0xE0,
    }
}
