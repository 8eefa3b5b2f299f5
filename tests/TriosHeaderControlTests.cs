/*
 * Checks that TriosHeaderControl shows a 400 by 40 background with a single label and a single
 * picture box for its text and image.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalroVex.InstrumentGeneralUI.Tests
{
    public class TriosHeaderControlTests
    {
        [Fact]
        public void ShowsHeaderBackgroundTextAndImage()
        {
            using (TriosHeaderControl header = new TriosHeaderControl())
            using (Bitmap image = new Bitmap(8, 8))
            {
                header.HeaderText = "Calibration";
                header.HeaderImage = image;

                Assert.Equal(new Size(400, 40), header.BackgroundImage.Size);
                Assert.Equal("Calibration", header.Controls.OfType<Label>().Single().Text);
                Assert.Same(image, header.Controls.OfType<PictureBox>().Single().Image);
            }
        }
    }
}
