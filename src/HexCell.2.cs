/*
 * Models one hexagonal cell with vertices pointing straight up and down, for hit testing and
 * drawing. The center and side length define the cell, and every change through the constructor,
 * CenterPoint, Grow or Move recomputes the six cached vertices. DrawOutline and DrawFilled pass
 * those vertices to Graphics, while Contains tests a point against the hexagon's shape. x, y and
 * heroVo are fields the caller sets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using KingAssist.Game;

namespace KingAssist
{
    class HexCell
    {
        /// <summary>
        /// Point is a struct, so the CenterPoint getter hands out a copy; only the setter, Move and
        /// Grow change the cell.
        /// </summary>
        protected Point centerPos;
        protected int sideLen;

        protected List<Point> vertices;

        public int x;
        public int y;
        public HeroVo heroVo;

        public HexCell(Point pt, int nSideLength)
        {
            centerPos = new Point(pt.X, pt.Y);
            sideLen = nSideLength;
            vertices = new List<Point>();
            UpdateVertices();
        }

        public Point CenterPoint
        {
            get
            {
                return centerPos;
            }
            set
            {
                centerPos.X = value.X;
                centerPos.Y = value.Y;
                UpdateVertices();
            }
        }

        public int SideLength
        {
            get
            {
                return sideLen;
            }
        }

        public bool IsDisable
        {
            get
            {
                return x >= -1;
            }
        }

        public HexCell Clone()
        {
            // The new cell has the same geometry and grid fields; heroVo is the same object, not a
            // copy.
            return new HexCell(centerPos, sideLen){ x=x, y=y, heroVo=heroVo };
        }

        public void Grow(int delta)
        {
            sideLen += delta;
            UpdateVertices();
        }
        public void Move(int nX, int nY)
        {
            centerPos.X += nX;
            centerPos.Y += nY;
            UpdateVertices();
        }

        protected void UpdateVertices()
        {
            vertices.Clear();
            // Half the hex width, truncated. E.g. side 20 gives 17, so the vertices run clockwise
            // from the top: (cx,cy-20), (cx+17,cy-10), (cx+17,cy+10), (cx,cy+20), (cx-17,cy+10),
            // (cx-17,cy-10).
            int nDisplaceX = (int)(sideLen * Math.Sqrt(3) / 2);
            vertices.Add(new Point(centerPos.X, centerPos.Y - sideLen));
            vertices.Add(new Point(centerPos.X + nDisplaceX, centerPos.Y - sideLen / 2));
            vertices.Add(new Point(centerPos.X + nDisplaceX, centerPos.Y + sideLen / 2));
            vertices.Add(new Point(centerPos.X, centerPos.Y + sideLen));
            vertices.Add(new Point(centerPos.X - nDisplaceX, centerPos.Y + sideLen / 2));
            vertices.Add(new Point(centerPos.X - nDisplaceX, centerPos.Y - sideLen / 2));
        }

        // 是否包含点
        public bool Contains(int x, int y)
        {
            // A zero or negative side contains no point.
            if (sideLen <= 0)
            {
                return false;
            }
            
            int nDisplaceX = (int)(sideLen * Math.Sqrt(3) / 2);
            int nAbsX = Math.Abs(x - centerPos.X);
            int nAbsY = Math.Abs(y - centerPos.Y);

            // Inside the middle band the shape is a rectangle of half-width nDisplaceX; e.g. side
            // 20 and dy 8 accept dx up to 17.
            if (nAbsY <= sideLen / 2)
            {
                return nAbsX <= nDisplaceX;
            }
            else
            {
                // Above or below the band the slanted edges narrow toward the tip. E.g. side 20
                // and dy 15 accept dx up to (20-15)*1.732, about 8.66; a dy beyond 20 gives a
                // negative limit and fails.
                return nAbsX <= (sideLen - nAbsY) * Math.Sqrt(3);
            }
        }

        public Rectangle GetBounds()
        {
            Rectangle eRect = new Rectangle();
            Point pt = CenterPoint;
            // A rectangle 2*side wide and side tall, centered on the cell; e.g. center (100,100)
            // with side 20 gives X 80, Y 90, 40 by 20.
            eRect.X = pt.X - SideLength;
            eRect.Y = CenterPoint.Y - SideLength / 2;
            eRect.Width = SideLength * 2;
            eRect.Height = SideLength;
            return eRect;
        }

        public void DrawOutline(Graphics eGraph, Pen pen)
        {            
            eGraph.DrawPolygon(pen, vertices.ToArray());
        }

        public void DrawFilled(Graphics eGraph, Brush brush)
        {
            eGraph.FillPolygon(brush, vertices.ToArray());
        }
    }
}
