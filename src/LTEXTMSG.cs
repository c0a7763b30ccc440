/// <summary>
/// The message texts: one table for English and one for Vietnamese, a row for each LTEXTMSGIDX.
/// </summary>
public static class LTEXTMSG
{
    /// <summary>
    /// Chosen on the first get and kept, so a change of gPTBuffer.curLanguage has no effect until
    /// Reset clears it. This cache is separate from LTEXTUI's, so each class needs its own Reset.
    /// </summary>
    static string[] curTable = null;

    public static string get(LTEXTMSGIDX idx)
    {
        if ( curTable == null )
        {
            // Any language other than VIETNAM falls back to the English table.
            curTable = gPTBuffer.curLanguage == LANGUAGE.VIETNAM ? VIETNAM : ENGLISH;
        }
        // The enum value is the row, so value n reads row n; only values 0 to 19 are in range, and
        // any other value throws IndexOutOfRangeException.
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
    /// Twenty rows whose order must follow LTEXTMSGIDX; a row added here needs its twin at the same
    /// place in VIETNAM.
    /// </summary>
    static readonly string[] ENGLISH =
    {
        "Checking the server. Please try again in a moment.",
        "The server cannot be reached. Play as a guest, or try again?",
        "The store cannot be opened now.",
        "Confirm your phone number to receive hearts.",
        "Loading the list...",
        "Pick up to three items for the game.",
        "Adds 6 seconds once when the time runs out.",
        "Keeps a combo going 30% longer.",
        "Starts the game with a power, a mega, a bomb and a bubble block.",
        "Shows hints sooner for the first 20 seconds.",
        "The connection to the server failed. Try again?",
        "There is no news.",
        "There is no event.",
        "This works on a smartphone only.",
        "This service is being prepared.",
        "Notice",
        "Check the password.",
        "The ID must be at least 6 characters.",
        "The password has been sent to your e-mail.",
        "You do not have enough cash.",
    };

    /// <summary>
    /// Row for row the same messages as ENGLISH; a missing row would shift every later text, or
    /// leave the last index out of range for Vietnamese only.
    /// </summary>
    static readonly string[] VIETNAM =
    {
        "Đang kiểm tra máy chủ. Vui lòng thử lại sau giây lát.",
        "Không thể kết nối máy chủ. Chơi với tư cách khách hay thử lại?",
        "Hiện không thể mở cửa hàng.",
        "Xác nhận số điện thoại để nhận tim.",
        "Đang tải danh sách...",
        "Chọn tối đa ba vật phẩm cho trò chơi.",
        "Thêm 6 giây một lần khi hết giờ.",
        "Giữ chuỗi combo lâu hơn 30%.",
        "Bắt đầu trò chơi với một khối sức mạnh, một khối siêu cấp, một quả bom và một khối bong bóng.",
        "Hiện gợi ý sớm hơn trong 20 giây đầu tiên.",
        "Kết nối máy chủ thất bại. Thử lại?",
        "Không có tin tức.",
        "Không có sự kiện.",
        "Chức năng này chỉ dùng trên điện thoại thông minh.",
        "Dịch vụ đang được chuẩn bị.",
        "Thông báo",
        "Kiểm tra lại mật khẩu.",
        "Tài khoản phải có ít nhất 6 ký tự.",
        "Mật khẩu đã được gửi vào e-mail của bạn.",
        "Bạn không đủ tiền.",
    };
}
