using System.Windows.Forms;

namespace ADMS19
{
    /// <summary>
    /// 処理中通知ウィンドウ。メインスレッドが応答しない間だけメインウィンドウの上に表示される。
    /// </summary>
    public partial class NoticeWorkingForm : Form
    {
    }
}
