/// <summary>
/// The screen texts: one table for English and one for Vietnamese, a row for each LTEXTUIIDX.
/// </summary>
public static class LTEXTUI
{
    /// <summary>
    /// Picked on the first get and kept until Reset, so a language switch must call Reset here and
    /// in LTEXTMSG before the screen texts change. Until then, every get keeps reading the old
    /// table.
    /// </summary>
    static string[] curTable = null;

    public static string get(LTEXTUIIDX idx)
    {
        if ( curTable == null )
        {
            // Only VIETNAM selects the Vietnamese table; every other LANGUAGE value reads English.
            curTable = gPTBuffer.curLanguage == LANGUAGE.VIETNAM ? VIETNAM : ENGLISH;
        }
        // The LTEXTUIIDX value indexes the row directly. The tables hold 49 rows, so values 0 to
        // 48 are valid and any other value throws IndexOutOfRangeException.
        return curTable[(int)idx];
    }

    /// <summary>
    /// The next get reads the table of gPTBuffer.curLanguage.
    /// </summary>
    public static void Reset()
    {
        curTable = null;
    }

    /// <summary>
    /// Rows are matched by position, not by text: "Try Again" and "Language" each appear twice as
    /// separate rows, and removing a duplicate would shift every later index.
    /// </summary>
    static readonly string[] ENGLISH =
    {
        "Login",
        "Create Account",
        "Play Now",
        "Language",
        "Try Again",
        "OK",
        "Cancel",
        "ID",
        "ON",
        "OFF",
        "Heart",
        "MAX",
        "Do you want to quit the game?",
        "Do you want to log out?",
        "Find Password",
        "Enter your ID. The password will be sent to your e-mail.",
        "Try Again",
        "Main",
        "Start",
        "Invite friends and get hearts.",
        "Confirm phone",
        "Phone book",
        "Facebook",
        "Game friend",
        "Invite",
        "Version",
        "Language",
        "Volume",
        "Music",
        "Effects",
        "Vibration",
        "Push alarm",
        "Support",
        "Call center",
        "Privacy policy",
        "Go to website",
        "12+",
        "Change Password",
        "Current password",
        "New password",
        "Confirm new password",
        "6 to 12 letters or digits",
        "Buy",
        "Prepaid card",
        "The charge is added to your phone bill.",
        "Oncash",
        "Partner",
        "VND",
        "Cash",
    };

    /// <summary>
    /// The same 49 rows in the same order as ENGLISH. Rows left in their English form, such as
    /// Facebook, Oncash, VND and Cash, still need their place so later rows keep their index.
    /// </summary>
    static readonly string[] VIETNAM =
    {
        "Đăng nhập",
        "Tạo tài khoản",
        "Chơi ngay",
        "Ngôn ngữ",
        "Thử lại",
        "Đồng ý",
        "Hủy",
        "Tài khoản",
        "BẬT",
        "TẮT",
        "Tim",
        "TỐI ĐA",
        "Bạn có muốn thoát trò chơi không?",
        "Bạn có muốn đăng xuất không?",
        "Tìm mật khẩu",
        "Nhập tài khoản. Mật khẩu sẽ được gửi vào e-mail của bạn.",
        "Thử lại",
        "Màn hình chính",
        "Bắt đầu",
        "Mời bạn bè để nhận tim.",
        "Xác nhận điện thoại",
        "Danh bạ",
        "Facebook",
        "Bạn trong game",
        "Mời",
        "Phiên bản",
        "Ngôn ngữ",
        "Âm lượng",
        "Nhạc nền",
        "Hiệu ứng",
        "Rung",
        "Thông báo",
        "Hỗ trợ",
        "Tổng đài",
        "Chính sách bảo mật",
        "Đến trang web",
        "12+",
        "Đổi mật khẩu",
        "Mật khẩu hiện tại",
        "Mật khẩu mới",
        "Xác nhận mật khẩu mới",
        "Từ 6 đến 12 chữ cái hoặc chữ số",
        "Mua",
        "Thẻ trả trước",
        "Phí sẽ được tính vào hóa đơn điện thoại.",
        "Oncash",
        "Đối tác",
        "VND",
        "Cash",
    };
}
