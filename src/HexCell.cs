/*
 * Models one hexagonal formation cell with a pointed top. Vertices are recomputed from the centre
 * and side length after every change to either, so drawing always matches the current geometry.
 * Contains tests a point against the same shape, treating the middle band as a rectangle and the
 * top and bottom as triangles. x, y and heroVo carry the formation slot and its hero alongside the
 * geometry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace KingAssist
{
    class HexCell
    {
        protected Point center;
        protected int sideLength;
        protected List<Point> vertices;
        public int x;
        public int y;
        public KingAssist.Game.HeroInfo heroVo=null;

        //x,y表示，对应布阵坐标
        public HexCell(Point pt ,int nSideLength)
        {
            // Point is a struct, so the cell holds its own copy of the centre.
            center = new Point(pt.X, pt.Y);
            sideLength = nSideLength;
            vertices = new List<Point>();
            UpdateVertices();           
        }
        public Point CenterPoint
        {
            get { return center; }
            set
            {
                // Both coordinates are set before UpdateVertices, so the outline never mixes old
                // and new values.
                center.X = value.X;
                center.Y = value.Y;
                UpdateVertices();
            }
        }
      
        public int SideLength
        {
            get{return sideLength;}
        }
        /// <summary>
        /// True whenever x is -1 or greater.
        /// </summary>
        public bool IsDisable
        {
            get { return (x >= -1); }
        }

        /// <summary>
        /// The clone gets its own centre and a freshly computed vertex list, copies x and y, and
        /// shares the same heroVo object.
        /// </summary>
        public HexCell Clone()
        {
            HexCell scope = new HexCell(this.center,this.sideLength);
            scope.x = this.x;
            scope.y = this.y;
            scope.heroVo = this.heroVo;
            return scope;
        }
       
        /// <summary>
        /// delta may be negative. Once the side is 0 or less, Contains always returns false,
        /// although vertices are still computed.
        /// </summary>
        public void Resize(int delta)
        {
            sideLength += delta;
            UpdateVertices();
        }       

        public void Move(int nX, int nY)
        {
            center.X += nX;
            center.Y += nY;
            UpdateVertices();
        }

        /// <summary>
        /// Vertices run clockwise from the top, with half-width side·√3/2 truncated to int. E.g.
        /// side 20 at (100,100) gives (100,80), (117,90), (117,110), (100,120), (83,110), (83,90).
        /// </summary>
        protected void UpdateVertices()
        {
            vertices.Clear();
            int deltaX = (int)(sideLength * Math.Sqrt(3) / 2);
            vertices.Add(new Point(center.X,center.Y-sideLength));
            vertices.Add(new Point(center.X + deltaX, center.Y - sideLength / 2));
            vertices.Add(new Point(center.X + deltaX, center.Y + sideLength / 2));
            vertices.Add(new Point(center.X, center.Y + sideLength));
            vertices.Add(new Point(center.X - deltaX, center.Y + sideLength / 2));
            vertices.Add(new Point(center.X - deltaX, center.Y - sideLength / 2));

        }
        public bool Contains(int x, int y)
        {
            if (sideLength <= 0)
                return false;
            int deltaX = (int)(sideLength * Math.Sqrt(3) / 2);
            int xx = Math.Abs(x - center.X);
            int yy = Math.Abs(y - center.Y);
            // The middle band |dy| ≤ side/2 is a rectangle of half-width deltaX. With side 20 that
            // is |dy| ≤ 10 and |dx| ≤ 17.
            if (yy <= sideLength / 2)
            {
                return (xx <= deltaX);
            }
            else
            {
                // In the top and bottom triangles the allowed half-width shrinks linearly to 0 at
                // the tip. E.g. side 20 and |dy| 15 allow |dx| ≤ 5·√3 ≈ 8.66.
                return (xx <= (sideLength - yy) * Math.Sqrt(3));
            }
        }
        /// <summary>
        /// Returns a rectangle 2·side wide and side high, centred on the cell. E.g. side 20 at
        /// (100,100) gives X 80, Y 90, 40 by 20.
        /// </summary>
        public Rectangle GetBounds()
        {
            Rectangle rect = new Rectangle();
            Point pt = CenterPoint;
            rect.X = pt.X - SideLength;
            rect.Y = CenterPoint.Y - SideLength / 2;
            rect.Width = SideLength * 2;
            rect.Height = SideLength;
            return rect;
        }
        public void DrawOutline(Graphics eGraph, Pen pen)
        {
            eGraph.DrawPolygon(pen, vertices.ToArray());
        }
        public void FillShape(Graphics eGraph, Brush brush)
        {
            eGraph.FillPolygon(brush, vertices.ToArray());
        }
    }



}
