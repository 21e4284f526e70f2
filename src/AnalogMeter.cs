/*
 * Draws a gauge made of a background bitmap, min and max labels, a centred title and a red needle
 * whose angle follows Value between MinLevel and MaxLevel. All drawing happens in
 * RedrawAnalogMeter, which the constructor hooks to Paint, and nothing is drawn until Image has
 * been set. Setting Value queues a repaint, while the other setters only take effect at the next
 * paint. The brushes and pen created in InitializeComponent live as long as the control and are
 * released in Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.Processes.Dispense
{
   public class AnalogMeter : TpsControl
   {
       #region private fields
       private string _title          = "";
       private double _minLevel       = 0;
       /// <summary>
       /// Upper end of the scale; together with _minLevel it sets how many degrees one unit turns
       /// the needle.
       /// </summary>
       private double _maxLevel       = 40;
       private double _value          = 0;
       private Bitmap _image          = null;
       private Font _levelFont        = TpsFont.Font12b;
       private Font _titleFont        = TpsFont.Font14b;
       /// <summary>
       /// Needle pivot, recomputed at every paint from the current size.
       /// </summary>
       private Point _centerPoint     = new Point();
       private Pen    _redPen         = null;
       private SolidBrush _solidBrushWhite = null;
       private SolidBrush _solidBrushRed   = null;
       /// <summary>
       /// Four corners of the needle polygon, allocated once and overwritten in place on each
       /// paint.
       /// </summary>
       private Point[] _pointArr; 
       #endregion

       #region properties
       //setter only
       public Image Image
       {
           set
           {
               // The cast throws InvalidCastException for any Image that is not a Bitmap.
               _image = (Bitmap) value;              
           }
       }

       public double Value
       {
           get 
           { 
               return _value; 
           }
           set 
           { 
               _value = value; 
               // Queues a repaint so the needle moves to the new value.
               Invalidate();
           }
       }

       public double MinLevel
       {
           // No repaint here; the new lower bound is used at the next paint.
           set { _minLevel= value; }
       }

       public double MaxLevel
       {
           set 
           { 
               _maxLevel = value; 
           }
       }

       public String Title
       {
           get
           {
               return _title;
           }
           set
           {
               _title = value;
           }
       }

       public Font TitleFont
       {
           set
           {
               _titleFont = value;
           }
       }

       public Font LevelFont
       {
           set
           {
               _levelFont = value;
           }
       }
       #endregion

       public AnalogMeter()
       {            
           InitializeComponent();
       }

       /// <summary>
       /// Unhooks the paint handler and frees the GDI objects; the null checks and the nulling make
       /// a second call harmless.
       /// </summary>
       protected override void Dispose(bool disposing)
       {
           if (disposing)
           {
               this.Paint -= new System.Windows.Forms.PaintEventHandler(this.RedrawAnalogMeter);
               if (_solidBrushRed != null)
               {
                   _solidBrushRed.Dispose();
                   _solidBrushRed = null;
               }
               if (_solidBrushWhite != null)
               {
                   _solidBrushWhite.Dispose();
                   _solidBrushWhite = null;
               }
               if (_redPen != null)
               {
                   _redPen.Dispose();
                   _redPen = null;
               }
           }
           base.Dispose(disposing);
       }

       private void InitializeComponent()
       {
           _solidBrushWhite = new SolidBrush(Color.White);          
           _solidBrushRed = new SolidBrush(Color.Red);
           _redPen = new Pen(Color.Red);
           _pointArr = new Point[4];
           this.Paint  += new System.Windows.Forms.PaintEventHandler(this.RedrawAnalogMeter);
       }


       #region OnPaint Events
       /// <summary>
       /// Left empty so the background is never erased; once an image is set, the control is
       /// resized to it and DrawImage at the origin covers every pixel.
       /// </summary>
       protected override void OnPaintBackground(PaintEventArgs e)
       {
           //do not remove
       }

       void RedrawAnalogMeter(object sender, PaintEventArgs e)
       {
           if (_image != null)
           {   //set background image
               // Resizing to the bitmap keeps the labels and needle, all placed as fractions of
               // Size or of the pivot, aligned with the artwork.
               Size = _image.Size;
               _centerPoint = new Point(Convert.ToInt32(Size.Width * 0.493), Convert.ToInt32(Size.Height * 0.834));
               e.Graphics.DrawImage(_image, 0, 0);
               
               SizeF string_size;          // string to find the size of
               double start_angle = 44.2;  // starting volt  
               double stop_angle = 180 - start_angle; // ending volt
               int length = Convert.ToInt32(_centerPoint.Y * 0.619); // needle length based on centerpoint.Y
               // Level is measured from the bottom of the scale, and any value below MinLevel pins
               // the needle at the start angle.
               double level = _value - _minLevel;
               if (level < 0) { level = 0; }
               // The needle sweeps from 44.2 to 135.8 degrees, 91.6 degrees in all. With MinLevel
               // 0 and MaxLevel 100 each unit is 0.916 degrees, so Value 50 gives 44.2 + 45.8 = 90
               // degrees, x1 = 0 and y1 = length: a needle pointing straight up.
               double degree_per_unit = (stop_angle - start_angle) / (_maxLevel - _minLevel);
               // x1 and y1 are later subtracted from the pivot, so the positive cosine at low
               // levels puts the tip left of centre, and the tip always lies above the pivot.
               int x1 = Convert.ToInt32(length * Math.Cos((start_angle + ((level) * degree_per_unit)) * Math.PI / 180.0));
               int y1 = Convert.ToInt32(length * Math.Sin((start_angle + ((level) * degree_per_unit)) * Math.PI / 180.0));
               // Both level labels share one baseline; the max label's measured width is
               // subtracted so its right edge sits as far from the right side as the min label's
               // left edge sits from the left.
               int minx = Convert.ToInt32(_centerPoint.X*0.187);
               int miny = Convert.ToInt32(_centerPoint.Y*0.663);
               string_size = e.Graphics.MeasureString(_maxLevel.ToString(),_levelFont);
               int maxx = Size.Width - minx - Convert.ToInt32(string_size.Width);
               int maxy = miny;
               int titley = Convert.ToInt32(_centerPoint.Y*0.11);
               e.Graphics.DrawString(_minLevel.ToString(), _levelFont, _solidBrushWhite, minx, miny);
               e.Graphics.DrawString(_maxLevel.ToString(), _levelFont, _solidBrushWhite, maxx, maxy);
               string_size = e.Graphics.MeasureString(_title, _titleFont);
               // Centres the title horizontally on the pivot.
               e.Graphics.DrawString(_title, _titleFont, _solidBrushWhite, _centerPoint.X - string_size.Width / 2, titley);
               // Past half scale the quad's corner order is flipped so the four points still trace
               // the needle without crossing itself.
               if (level >= ((_maxLevel - _minLevel) / 2))
               {
                   _pointArr[0].X = _centerPoint.X - 2;
                   _pointArr[0].Y = _centerPoint.Y - 2;
                   _pointArr[1].X = _centerPoint.X + 2;
                   _pointArr[1].Y = _centerPoint.Y + 2;
                   _pointArr[2].X = _centerPoint.X - x1 + 2;
                   _pointArr[2].Y = _centerPoint.Y - y1 + 2;
                   _pointArr[3].X = _centerPoint.X - x1 - 2;
                   _pointArr[3].Y = _centerPoint.Y - y1 - 2;
               }
               else
               {
                   _pointArr[0].X = _centerPoint.X + 2;
                   _pointArr[0].Y = _centerPoint.Y - 2;
                   _pointArr[1].X = _centerPoint.X - 2;
                   _pointArr[1].Y = _centerPoint.Y + 2;
                   _pointArr[2].X = _centerPoint.X - x1 - 2;
                   _pointArr[2].Y = _centerPoint.Y - y1 + 2;
                   _pointArr[3].X = _centerPoint.X - x1 + 2;
                   _pointArr[3].Y = _centerPoint.Y - y1 - 2;
               }
               // The filled quad is about four pixels wide at both the pivot and the tip.
               e.Graphics.FillPolygon(_solidBrushRed, _pointArr);
           }
       }       
       #endregion
   }
   
}
