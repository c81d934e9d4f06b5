// Stand-in for the OpenSaveWinForm library's FileProcess: the Windows Forms Open and Save file
// dialogs. Each returns { file name, full path, extension, "exists" when the file is already
// there } or { null, ... } when the person cancels.
using System.IO;
using System.Windows.Forms;

namespace OpenSaveWinForm
{
    public class FileProcess
    {
        public string[] OpenFileProcess()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                return Show(dialog);
            }
        }

        public string[] SaveFileProcess()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.OverwritePrompt = false;
                return Show(dialog);
            }
        }

        static string[] Show(FileDialog dialog)
        {
            string[] info = new string[4];
            dialog.Filter = "Flight program (*.txt)|*.txt|All files (*.*)|*.*";
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return info;
            }
            info[0] = Path.GetFileName(dialog.FileName);
            info[1] = dialog.FileName;
            info[2] = Path.GetExtension(dialog.FileName);
            info[3] = File.Exists(dialog.FileName) ? "exists" : null;
            return info;
        }
    }
}
