/*
 * Converts between angular positions in degrees and screen positions in pixels for a viewer at
 * setupMonitor.patientDistance from the screen. ToScreen turns each axis angle into a chord of a
 * circle with radius polomerOka. It merges the two chords into one total angle and direction,
 * projects that angle onto the screen with a tangent and scales the result to pixels through
 * MonTypeAParams. FromScreen runs the same steps backwards. Both work with offsets from the point
 * where both angles are zero.
 */
using System;
using FrameworkClasses.Common;
using System.Windows;

namespace FrameworkClasses.Utils
{
    public class MathMonitor
    {
        /// <summary>
        /// Circle radius used to turn angles into chords (2*r*sin(a/2)); every chord is divided by
        /// 2*polomerOka again before Asin, so the value cancels out of the results.
        /// </summary>
        private const double polomerOka = 1.2f;

        //--------------------------------------------------------
        // Vrátí úhlové souřadnice dle bodu na obrazovce
        //

        public static void PixelsXYToAnglesXY(SetupMonitor setupMonitor, double pixelsX, double pixelsY, out double angleX, out double angleY)
        {
            FromScreen(setupMonitor, pixelsX, pixelsY, out angleX, out angleY);
          
        }

        //--------------------------------------------------------
        // Vrati bod na obrazovce dle úhlové souřadnice
        //

        public static void AnglesXYToPixelsXY(SetupMonitor setupMonitor, double angleX, double angleY, ref Point position)
        {
            // Point is a struct passed by ref, so setting X and Y here updates the caller's value.
            double PosX, PosY;
            ToScreen(setupMonitor, angleX, angleY, out PosX, out PosY);
            position.X = PosX;
            position.Y = PosY;
        }

        //--------------------------------------------------------
        // Vrátit bod na obrazovce podle úhlu a vzdálenosti od středu
        //

        public static void AngleAndDistanceToPixelsXY(double angle, double distance, ref Point position)
        {
            // Polar to Cartesian, with the angle in degrees from the +X axis and distance used
            // without pixel scaling; angle 90 with distance 50 gives about (0, 50).
            position.X = distance * Math.Cos(DegToRad(angle));
            position.Y = distance * Math.Sin(DegToRad(angle));
        }

        //--------------------------------------------------------
        // Vrátí souřadnici z obrazovky pomocí úhlových souřadnic monitoru
        //

        public static void ToScreen(SetupMonitor setupMonitor, double angleX, double angleY, out double pixelsX, out double pixelsY)
        {
			pixelsX = 0;
			pixelsY = 0;
			// Flips Y so that a positive angleY yields a negative pixel Y; FromScreen negates
			// again at its end.
			angleY *= -1;
			// For angleX 10 this chord is 2.4*sin(5°) ≈ 0.2092.
			double radAngleXRad = 2*polomerOka*Math.Sin(DegToRad(angleX/2));
			double radAngleYRad = 2*polomerOka*Math.Sin(DegToRad(angleY/2));
				
			// The two chords are combined as perpendicular sides and turned back into one total
			// deviation; angleX 10 with angleY 0 gives 10 again. If the combined chord exceeds
			// 2*polomerOka (e.g. both angles 120), Asin returns NaN and so do the outputs.
			double velRad = Math.Sqrt(radAngleXRad*radAngleXRad + radAngleYRad*radAngleYRad);

			double Agamma3 = 2 * Math.Asin(velRad / 2 / polomerOka);
			Agamma3 = RadToDeg((float)Agamma3);
			// Atan returns only -90..90 and gives NaN only for 0/0, when both angles are zero; a
			// zero X chord with a nonzero Y chord gives ±90 through infinity.
			double BetaVerAngle = RadToDeg(Math.Atan(radAngleYRad / radAngleXRad));
			if (Double.IsNaN(BetaVerAngle))
				BetaVerAngle = 0;

			// Distance on the screen from the zero-angle point; with patientDistance 60,
			// 60*tan(10°) ≈ 10.58.
			double PosShift = setupMonitor.patientDistance * Math.Tan(DegToRad(Agamma3));
		  
			// Restores the left half-plane that Atan folded onto the right, since cos and sin
			// below both take this sign.
			if (angleX < 0)
				PosShift *= -1;

			double beta1Rad = PosShift*Math.Cos(DegToRad(BetaVerAngle));
			double beta2Rad = PosShift*Math.Sin(DegToRad(BetaVerAngle));

			pixelsX = CmToPointX(beta1Rad, setupMonitor.MonTypeAParams);
			pixelsY = CmToPointY(beta2Rad, setupMonitor.MonTypeAParams);
        }

        //--------------------------------------------------------
        // Vrátí  úhlové souřadnice monitoru z obrazovky
        //

        public static void FromScreen(SetupMonitor setupMonitor, double pixelsX, double pixelsY, out double angleX, out double angleY)
        {
            angleX = 0;
            angleY = 0;

            double rrPosX = PixelsXToCm(pixelsX, setupMonitor.MonTypeAParams);
            double rrPosY = PixelsYToCm(pixelsY, setupMonitor.MonTypeAParams);

            double velRad = Math.Sqrt(rrPosX*rrPosX + rrPosY*rrPosY);
            // Same direction, NaN and sign handling as in ToScreen, so a negative X lands back on
            // the left.
            double angleOto = RadToDeg(Math.Atan(rrPosY/rrPosX));
            if (Double.IsNaN(angleOto))
                angleOto = 0;
            if (rrPosX < 0)
                velRad = -velRad;

            // Continuing the example, atan(10.58/60) ≈ 10 degrees of total deviation.
            double angleOtoFin = RadToDeg(Math.Atan(velRad/setupMonitor.patientDistance));

            // The total deviation becomes one chord, which is split by direction into X and Y
            // parts. Each part is then converted back to its own axis angle.
            double RadAgamma2 = 2*polomerOka*Math.Sin(DegToRad(angleOtoFin/2));
            double radAngleX = RadAgamma2*Math.Cos(DegToRad(angleOto));
            double radAngleY = RadAgamma2*Math.Sin(DegToRad(angleOto));


            double RadAgamma1 = 2*Math.Asin(radAngleX/(2*polomerOka));
            double RadAgamma2b = 2*Math.Asin(radAngleY/(2*polomerOka));
            // Undoes the Y negation from ToScreen.
            RadAgamma2b = RadToDeg(RadAgamma2b)*-1;
            angleX = RadToDeg(RadAgamma1);
            angleY = RadAgamma2b;
        }

        //--------------------------------------------------------
        // Cm na pixely v ose X
        //

        public static double CmToPointX(double cm, MonitorParams monitorParams)
        {
            // Pixels per unit length is resWidth/sizeWidth; 1920 over 48 gives 40, so 10.58
            // becomes about 423 pixels.
            return monitorParams.resWidth/monitorParams.sizeWidth*cm;
        }

        //--------------------------------------------------------
        // Cm na pixely v ose Y
        //

        public static double CmToPointY(double cm, MonitorParams monitorParams)
        {
            return monitorParams.resHeight/monitorParams.sizeHeight*cm;
        }

        //--------------------------------------------------------
        // Pixely na cm v ose X
        //

        public static double PixelsXToCm(double pixels, MonitorParams monitorParams)
        {
            // Inverse of CmToPointX, dividing by the same pixels-per-unit ratio.
            double pointInCm = pixels/(monitorParams.resWidth/monitorParams.sizeWidth);
            return pointInCm;
        }

        //--------------------------------------------------------
        // Pixely na cm v ose Y
        //

        public static double PixelsYToCm(double pixels, MonitorParams monitorParams)
        {
            double pointInCm = pixels/(monitorParams.resHeight/monitorParams.sizeHeight);
            return pointInCm;
        }

        //--------------------------------------------------------
        // Bod na monitoru v cm na bod na monitoru v pixelech
        //
        public static void PointCmToPointPixel(SetupMonitor setupMonitor, double posXIn, double posYIn, ref Point posOut)
        {
            // Same scaling as CmToPointX and CmToPointY, written into the caller's Point.
            posOut.X = setupMonitor.MonTypeAParams.resWidth/setupMonitor.MonTypeAParams.sizeWidth*posXIn;
            posOut.Y = setupMonitor.MonTypeAParams.resHeight/setupMonitor.MonTypeAParams.sizeHeight*posYIn;
        }

        //--------------------------------------------------------
        // Získá úhel v uhlech
        //
        private static double GetUhelTotal(double uhelHor, double uhelVer, double pacDist)
        {
            double uhelTotal = 0;
            return uhelTotal;
        }

        //--------------------------------------------------------
        // Získá délku 3. strany trojúhelníka o daném úhlu a stranách
        //

        private static double RRTAngleTo3Strana(double angle, double odvesna)
        {
            // Base of an isosceles triangle with two sides odvesna and the given apex angle in
            // degrees.
            return 2*odvesna*Math.Sin(DegToRad(angle)/2);
        }

        //--------------------------------------------------------
        // Získá velikost úhlu mezi dvěmi stranami
        //
        private static double RRT3StranaToAngle(double strana, double odvesna)
        {
            // Inverse of RRTAngleTo3Strana, returning the apex angle in degrees.
            return RadToDeg((float) (2*Math.Asin(strana/2/odvesna)));
        }

        //--------------------------------------------------------
        // Spočte prepony ze dvou stran
        //
        private static double StranyToPrepona(double strana1, double strana2)
        {
            return Math.Sqrt(strana1*strana1 + strana2*strana2);
        }

        //--------------------------------------------------------
        // Prevod stupnu na radian
        //
        public static double DegToRad(double angle)
        {
            return (angle*Math.PI)/180;
        }

        //--------------------------------------------------------
        // Prevod radianu na stupne
        //

        public static double RadToDeg(double angle)
        {
            return (angle*180)/Math.PI;
        }
    }
}
