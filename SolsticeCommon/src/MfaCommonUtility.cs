/*
 * Integer constants shared by callers: a code length of six, result codes, and expiry spans in
 * minutes and days. Several result codes share one value, so a caller cannot tell them apart by
 * value alone.
 */
namespace Solstice.Common
{
    public static class MfaCommonUtility
    {
        public const int LENGTHOFCODE = 6;
        public const int NOTANMFAUSER = 406;
        public const int ISANMFAUSER = 462;
        public const int BADAUTHORIZATIONCODE = 401;
        public const int INVALIDMFAMETHOD = 400;
        public const int NOCURRENTUSER = 401;
        public const int INVALIDUSER = 401;
        public const int METHODCONFLICT = 409;
        public const int UNVERIFIEDCODEEXPIRATIONMINUTES = 10;
        public const int VERIFIEDDEVICEEXPIRATIONDAYS = 180;
    }
}
