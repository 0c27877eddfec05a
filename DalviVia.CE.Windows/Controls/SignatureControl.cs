using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalviVia.CE.Windows.Controls {
  /// <summary>
  /// Collects pen strokes into an off-screen bitmap that is painted over the whole control.
  /// </summary>
  public class SignatureControl : UserControl {

    private Bitmap _bitmap;
    private Graphics _graphics;
    private Pen _pen;
    private bool _drawing;
    //  Store previous coordinates
    private int _x, _y;

    private System.ComponentModel.IContainer components;

    public Bitmap Bitmap {
      get {
        //  Initialise Bitmap (if not initialised)
        if(this._bitmap == null || _bitmap.Width != this.Width || _bitmap.Height != this.Height) {
          //  Release the previous bitmap's drawing objects and, after a resize, the bitmap
          if(this._graphics != null) {
            this._graphics.Dispose();
            this._pen.Dispose();
          }
          if(this._bitmap != null) this._bitmap.Dispose();
          _bitmap = new Bitmap(Width, Height);

          using(var g = Graphics.FromImage(_bitmap)) {
            //  Fill with white
            g.Clear(Color.White);
          }

          this._graphics = Graphics.FromImage(_bitmap);
          this._pen = new Pen(Color.Black, 1.5f);
        }

        return _bitmap;
      }
    }

    public SignatureControl() {
      this.InitializeComponent();
    }

    /// <summary>
    /// The next read of Bitmap builds a fresh white one.
    /// </summary>
    public void Clear() {
      //Initialise the Bitmap and discard old signature
      if(this._graphics != null) {
        this._graphics.Dispose();
        this._graphics = null;
        this._pen.Dispose();
      }
      if(this._bitmap != null) this._bitmap.Dispose();
      this._bitmap = null;

      //Trigger a repaint
      this.Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e) {
      e.Graphics.DrawImage(this.Bitmap, 0, 0);
    }

    /// <summary>
    /// Left empty: the bitmap is as large as the control and covers it, so erasing first would only
    /// flicker.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e) {
      //Disable default paint method
    }

    protected override void OnMouseDown(MouseEventArgs e) {
      base.OnMouseDown(e);

      //  Start a new stroke
      if(!_drawing) {
        // A stroke begins at the pen-down point. Nothing is drawn until the pen moves.
        _drawing = true;
        this._x = e.X;
        this._y = e.Y;
      }
    }

    protected override void OnMouseMove(MouseEventArgs e) {
      base.OnMouseMove(e);

      // Drawing relies on _graphics, which exists only after Bitmap has been read; OnPaint does
      // that read.
      if(this._drawing) {
        //  Store current co-ords
        int x = e.X;
        int y = e.Y;

        //  Draw a line
        _graphics.DrawLine(this._pen, this._x, this._y, x, y);

        //  Store as previous co-ords
        this._x = x;
        this._y = y;

        //  Trigger a screen refresh
        this.Invalidate();
      }
    }

    protected override void OnMouseUp(MouseEventArgs e) {
      base.OnMouseUp(e);

      //  End the current stroke
      if(this._drawing) {
        // After pen-up, further moves draw nothing until the next pen-down.
        this._drawing = false;
      }
    }

    protected override void Dispose(bool disposing) {
      if(disposing && (this.components != null)) {
        this.components.Dispose();
      }
      if(disposing && this._bitmap != null) {
        this._graphics.Dispose();
        this._pen.Dispose();
        this._bitmap.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    }
  }
}
