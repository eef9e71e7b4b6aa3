/*
 * Static drawing and colour helpers that all render through Bias.spriteBatch, so they must run
 * between that batch's Begin and End. Lines are drawn by stretching and rotating Bias.texture, and
 * rectangles, circles and amount bars are built from these lines. Text helpers round positions to
 * whole pixels, and the colour functions compute sums, distances, averages and a seven-band
 * palette.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bias
{
    public class DrawUtil
    {
        /// <summary>
        /// Thick line: point1 is pulled back by addedVec, whose length is lineWidth/√2 (the length
        /// of (w/2, w/2)) and whose direction MathUtil derives from that vector plus the line angle
        /// in degrees. The quad is also lengthened by lineWidth, so the bar overhangs the
        /// endpoints.
        /// </summary>
        public static void drawLine(Vector2 point1, Vector2 point2, Color color, float lineWidth)
        {
            float angle = (float)Math.Atan2(point2.Y - point1.Y, point2.X - point1.X);
            float length = Vector2.Distance(point1, point2);

            Vector2 centerOffsetVec = new Vector2(lineWidth / 2, lineWidth / 2);//get the center offset vector
            float centerOffsetDir = MathUtil.getDirectionFromVector(centerOffsetVec);// get the dir of offset vec
            Vector2 addedVec = MathUtil.getVector2Offset(centerOffsetVec.Length(), centerOffsetDir + MathUtil.toDeg(angle));// get the vector that is added

            point1 -= addedVec;
            Bias.spriteBatch.Draw(Bias.texture, point1, null, color, angle, Vector2.Zero, new Vector2(length + lineWidth, lineWidth), SpriteEffects.None, 0);
        }
        /// <summary>
        /// Scales Bias.texture by (length, 1) and rotates it by the Atan2 angle in radians about
        /// its top-left corner, so the line starts exactly at point1 with no width correction.
        /// </summary>
        public static void drawLine(Vector2 point1, Vector2 point2, Color color)
        {
            float angle = (float)Math.Atan2(point2.Y - point1.Y, point2.X - point1.X);
            float length = Vector2.Distance(point1, point2);
            Bias.spriteBatch.Draw(Bias.texture, point1, null, color, angle, Vector2.Zero, new Vector2(length, 1), SpriteEffects.None, 0);
        }
        public static void drawExactLine(Vector2 point1, Vector2 point2, Color colour, float lineWidth)
        {
            float angle = (float)Math.Atan2(point2.Y - point1.Y, point2.X - point1.X);
            float length = Vector2.Distance(point1, point2);
            // Moves the start back by half the width, turned by the line angle in degrees through
            // MathUtil.getRotatedOffset; because the quad grows from its top-left origin, this
            // shift makes it straddle the segment while keeping its length exact.
            point1 -= MathUtil.getRotatedOffset(new Vector2(0, lineWidth / 2), MathUtil.toDeg(angle));
            Bias.spriteBatch.Draw(Bias.texture, point1, null, colour, angle, Vector2.Zero, new Vector2(length, lineWidth), SpriteEffects.None, 0);
        }
        public static void drawAmountBar(Vector2 position, float amount, float maxAmount, float width, float height, Color colour)
        {
            // Not clamped: amount 30 of maxAmount 120 with width 80 gives a ratio of 0.25 and a
            // bar 20 long. An amount above maxAmount draws past width, and a negative amount draws
            // leftwards.
            float amountRatio = amount / maxAmount;

            Vector2 endpoint = position;
            endpoint.X += width * amountRatio;

            drawExactLine(position, endpoint, colour, height);
        }
        public static void drawRectangle(Vector2 point, float width, float height, Color color, float lineWidth)
        {
            // Exact comparison: only a width of precisely 1 takes the thin overload, and any other
            // value, such as 0.5 or 1.5, uses the thick overload with its overhang.
            if (lineWidth == 1)
            {
                drawLine(new Vector2(point.X, point.Y), new Vector2(point.X + width, point.Y), color);
                drawLine(new Vector2(point.X + width, point.Y), new Vector2(point.X + width, point.Y + height), color);
                drawLine(new Vector2(point.X + width, point.Y + height), new Vector2(point.X, point.Y + height), color);
                drawLine(new Vector2(point.X, point.Y + height), new Vector2(point.X, point.Y), color);
            }
            else
            {
                drawLine(new Vector2(point.X, point.Y), new Vector2(point.X + width, point.Y), color, lineWidth);
                drawLine(new Vector2(point.X + width, point.Y), new Vector2(point.X + width, point.Y + height), color, lineWidth);
                drawLine(new Vector2(point.X + width, point.Y + height), new Vector2(point.X, point.Y + height), color, lineWidth);
                drawLine(new Vector2(point.X, point.Y + height), new Vector2(point.X, point.Y), color, lineWidth);
            }
        }
        public static void drawCircle(Vector2 point, float radius, int sides)
        {
            for (int i = 0; i < sides; i++)
            {
                // Directions are in degrees: with 4 sides the segments run 0→90, 90→180, 180→270
                // and 270→360, closing the loop. Zero or negative sides draw nothing.
                float dir1 = i * 360f / sides;
                float dir2 = (i + 1) * 360f / sides;

                Vector2 point1 = MathUtil.getVector2Offset(radius, dir1);
                Vector2 point2 = MathUtil.getVector2Offset(radius, dir2);

                point1 += point;
                point2 += point;

                // The literal 1 selects the four-argument thick overload, and the colour is always
                // white.
                drawLine(point1, point2, Color.White, 1);
            }
        }
        public static void drawSquare(Vector2 point, Color colour, float width)
        {
            // The float width is a uniform scale on Bias.texture, unrotated, with point as the
            // top-left corner.
            Bias.spriteBatch.Draw(Bias.texture, point, null, colour, 0, Vector2.Zero, width, SpriteEffects.None, 0);
        }
        public static void drawCentredText(String message, float x, float y, Color color)
        {
            drawCentredText(message, new Vector2(x, y), color, Bias.font);
        }
        public static void drawCentredText(String message, float x, float y, Color color, SpriteFont font)
        {
            drawCentredText(message, new Vector2(x, y), color, font);
        }
        public static void drawCentredText(String message, Vector2 pos, Color color)
        {
            drawCentredText(message, pos, color, Bias.font);
        }
        public static void drawCentredText(String message, Vector2 pos, Color color, SpriteFont font)
        {
            // Half the measured size becomes the origin, so the text's centre lands on pos. For
            // example, a 30×18 message at (100.4, 50.6) gets origin (15, 9) and position (100,
            // 51).
            Vector2 origin = font.MeasureString(message) / 2;
            origin.X = (float)Math.Round(origin.X);
            origin.Y = (float)Math.Round(origin.Y);

            pos.X = (float)Math.Round(pos.X);
            pos.Y = (float)Math.Round(pos.Y);

            Bias.spriteBatch.DrawString(font, message, pos, color, 0, origin, 1, SpriteEffects.None, 0);
        }

        public static void drawText(String message, float x, float y, Color color, SpriteFont font)
        {
            drawText(message, new Vector2(x, y), color, font);
        }
        public static void drawText(String message, Vector2 pos, Color color, SpriteFont font)
        {
            pos.X = (float)Math.Round(pos.X);
            pos.Y = (float)Math.Round(pos.Y);

            Bias.spriteBatch.DrawString(font, message, pos, color, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
        }

        public static void drawRightCentredText(String message, float x, float y, Color color)
        {
            drawRightCentredText(message, new Vector2(x, y), color);
        }
        public static void drawRightCentredText(String message, Vector2 pos, Color color)
        {
            Vector2 origin = Bias.font.MeasureString(message) / 2;
            origin.X = (float)Math.Round(origin.X);
            origin.Y = (float)Math.Round(origin.Y);

            // Subtracting origin.X here and also passing origin shifts the text by its full width,
            // so its right edge ends at pos.X while it stays vertically centred on pos.Y; the font
            // is always Bias.font.
            pos.X = (float)Math.Round(pos.X - origin.X);
            pos.Y = (float)Math.Round(pos.Y);

            Bias.spriteBatch.DrawString(Bias.font, message, pos, color, 0, origin, 1, SpriteEffects.None, 0);
        }
        public static int getNumberFromColour(Color colour)
        {
            // Sum of the three channels, from 0 to 765; alpha is ignored, and different colours
            // can share a sum.
            return colour.R + colour.G + colour.B;
        }

        public static float getColourDistance(Color colour1, Color colour2)
        {
            float distanceR = Math.Abs(colour1.R - colour2.R);
            float distanceG = Math.Abs(colour1.G - colour2.G);
            float distanceB = Math.Abs(colour1.B - colour2.B);

            // Euclidean RGB distance truncated to a whole number but returned as a float, ranging
            // from 0 to about 441 (black against white). Alpha is ignored.
            return (int)Math.Sqrt(distanceR * distanceR + distanceG * distanceG + distanceB * distanceB);
        }

        public static Color getAverageColour(Color colour1, Color colour2)
        {
            // Integer division rounds down, so 255 and 0 average to 127; the result is always
            // fully opaque.
            int newR = (colour1.R + colour2.R) / 2;
            int newG = (colour1.G + colour2.G) / 2;
            int newB = (colour1.B + colour2.B) / 2;
            return Color.FromNonPremultiplied(newR, newG, newB, 255);
        }

        public static int getNumber(int start, int end, int number)
        {
            // Maps number linearly from start..end onto 0..255 and floors it: start 10, end 20 and
            // number 15 give 5/10 × 255 = 127.5, returned as 127.
            float numberConv = number - start;
            float answer = (numberConv / (end - start)) * 255;
            return (int)Math.Floor(answer);
        } 

        public static Color getColour(int index, int max)
        {
            //if the index is 0-1 of max, we are from black to red.
            int red = 0;
            int green = 0;
            int blue = 0;

            // The range 0..max is cut into seven bands at multiples of max/7 (integer division),
            // ramping black→red→yellow→green→cyan→blue→magenta→red. With max 70, index 15 falls in
            // the second band and gives (255, 127, 0). An index outside 0..max matches no band and
            // stays black.
            if (index >= 0 && index <= max / 7)
            {
                red = getNumber(0, max / 7, index);
                green = 0;
                blue = 0;
            }
            if (index > max / 7 && index <= 2 * max / 7)
            {
                red = 255;
                green = getNumber(max / 7, 2 * max / 7, index);
                blue = 0;
            }
            if (index > 2 * max / 7 && index <= 3 * max / 7)
            {
                red = 255 - getNumber(2*max/7, 3*max/7, index);
                green = 255;
                blue = 0;
            }
            if (index > 3 * max / 7 && index <= 4 * max / 7)
            {
                red = 0;
                green = 255;
                blue = getNumber(3 * max / 7, 4 * max / 7, index);
            }
            if (index > 4 * max / 7 && index <= 5 * max / 7)
            {
                red = 0;
                green = 255 - getNumber(4 * max / 7, 5 * max / 7, index);
                blue = 255;
            }
            if (index > 5 * max / 7 && index <= 6 * max / 7)
            {
                red = getNumber(5 * max / 7, 6 * max / 7, index);
                green = 0;
                blue = 255;
            }
            if (index > 6 * max / 7 && index <= max)
            {
                red = 255;
                green = 0;
                blue = 255 - getNumber(6 * max / 7, max, index);
            }

            return Color.FromNonPremultiplied(red, green, blue, 255);
        }

        public static Color getRandomColour()
        {
            // Each channel is NextDouble() × 255 truncated, so values run from 0 to 254; alpha is
            // 255.
            int randomR = (int)(Bias.random.NextDouble() * 255);
            int randomG = (int)(Bias.random.NextDouble() * 255);
            int randomB = (int)(Bias.random.NextDouble() * 255);
            return Color.FromNonPremultiplied(randomR, randomG, randomB, 255);
        }
    }
}
