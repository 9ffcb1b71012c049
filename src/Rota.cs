/*
 * Holds one recorded position of a unit. The constructor stores every value in a protected field,
 * and each field is exposed through a get/set property with no checks, so subclasses can use the
 * fields directly.
 */
using System;

namespace SolneNo
{
    public class Rota
    {
        protected int pPosicaoID;
        protected DateTime pData;
        protected double pLongitude;
        protected double pLatitude;
        /// <summary>
        /// Only the unit id is a long; the other whole-number values are int.
        /// </summary>
        protected long pUnitid;
        protected int pVelocidade;
        protected int pSatelites;
        protected int pRumo;

        /// <summary>
        /// The parameter order differs from the field order: longitude comes before latitude, then
        /// velocidade, rumo, satelites. Both coordinates are double and the last three are int, so
        /// a swapped argument still compiles.
        /// </summary>
        public Rota(int posicaoID, long unitid,DateTime data, double longitude, double latitude , int velocidade, int rumo,int satelites)
        {
            pPosicaoID = posicaoID;
            pUnitid = unitid;
            pData = data; 
            pVelocidade = velocidade;
            pLongitude = longitude;
            pLatitude = latitude;
            pRumo = rumo;
            pSatelites = satelites;
        }

        public int PosicaoID
        {
            get { return pPosicaoID; }
            set {pPosicaoID = value;}
        }

        public DateTime Data
        {
            get { return pData; }
            set { pData = value; }
        }

        public double Longitude
        {
            get { return pLongitude; }
            set { pLongitude = value; }
        }
        
        public double Latitude
        {
            get { return pLatitude; }
            set{pLatitude = value;}
        }

        public long UnitId
        {
            get { return pUnitid; }
            set {pUnitid = value;}
        }

        public int Satelites
        {
            get { return pSatelites; }
            set { pSatelites = value;}
        }

        public int Rumo
        {
            get { return pRumo; }
            set { pRumo = value; }
        }

        public int Velocidade
        {
            get { return pVelocidade; }
            set { pVelocidade = value;}
        }
    }
}
