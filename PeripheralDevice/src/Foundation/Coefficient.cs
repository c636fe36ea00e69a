/*
 * Loads two coefficient tables, CD and CL, each holding two 13-by-17 grids, and returns
 * interpolated values from them. SpinCoefficient picks which of the two grids later lookups read.
 * SpinCoefficient_Interpolation turns a velocity and a spin vector into grid indices and calls
 * CoefficientConst once each for CD, CL and CS. CoefficientConst takes the four grid points around
 * the value, clamped to the last row and column, and blends them with Interpolation4, which is
 * built on the two-point Interpolation2. The sign of the spin component is then applied to the
 * result.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Foundation
{
    public class Coefficient
    {
        /// <summary>
        /// Selects the first dimension of both tables, that is, which of the _0 or _1 files is
        /// read. It starts at 0 and must stay 0 or 1, because CoefficientConst indexes with it
        /// unchecked.
        /// </summary>
        private int m_nCoeffisiont;

        /// <summary>
        /// Indexed [grid, spin row, speed column]. The 13 rows are 500 spin apart (0 to 6000) and
        /// the 17 columns are 5 speed apart (0 to 80), matching how CoefficientConst scales indices
        /// by 500 and 5.
        /// </summary>
        private float[,,] CDdata = new float[2, 13, 17];
        /// <summary>
        /// Same layout as CDdata; CoefficientConst reads it for both CL and CS.
        /// </summary>
        private float[,,] CLdata = new float[2, 13, 17];

        private string Dir_Path = Application.streamingAssetsPath + "/Data";


        #region Method

        public Coefficient()
        {
            // All four loads share one try block, so the first file that fails to open or parse
            // stops the loads after it. Its message is only logged, and any cells not yet filled
            // stay 0.
            try
            {
                string pCD_0FilePath = Dir_Path + "\\P_CD_0.dat";
                string pCD_1FilePath = Dir_Path + "\\P_CD_1.dat";
                string pCL_0FilePath = Dir_Path + "\\P_CL_0.dat";
                string pCL_1FilePath = Dir_Path + "\\P_CL_1.dat";
                // The last argument picks the grid: the _0 files fill index 0 and the _1 files
                // fill index 1, which are the values SpinCoefficient may set.
                CoefficientLoader.Load(pCD_0FilePath, CDdata, 0);
                CoefficientLoader.Load(pCD_1FilePath, CDdata, 1);
                CoefficientLoader.Load(pCL_0FilePath, CLdata, 0);
                CoefficientLoader.Load(pCL_1FilePath, CLdata, 1);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        /// <summary>
        /// Sets the grid index used by every later lookup. No range check is made here, so a value
        /// other than 0 or 1 only fails when a coefficient is read.
        /// </summary>
        public void SpinCoefficient(int coefficient)
        {
            this.m_nCoeffisiont = coefficient;
        }

        /// <summary>
        /// CD uses the total spin in the xy plane, CL the x component and CS the y component. CS is
        /// read from the CL table but without CL's sign flip. Indices are the grid point at or below
        /// the value, the corner of the cell that holds it: speed 47 gives column 9 (45), and spin
        /// 1800 gives row 3 (1500).
        /// </summary>
        public void SpinCoefficient_Interpolation(Vector3 v, Vector3 s, out float CD, out float CL, out float CS)
        {
            // Only the x and y spin components count; z plays no part in any of the three
            // coefficients.
            float Spin = Mathf.Sqrt(s.x * s.x + s.y * s.y);
            float Velocity = v.magnitude;

            // 0.002 is one over the 500 spin step of the table rows, and the 5 used for speed
            // below is the column step.
            int IndexV = Mathf.FloorToInt(Spin * 0.002f);
            // The CL and CS rows use the absolute component, so a negative spin lands in the same
            // row as its positive, and only the sign of the result changes in CoefficientConst.
            int IndexSx = Mathf.FloorToInt(Mathf.Abs(s.x) * 0.002f);
            int IndexSy = Mathf.FloorToInt(Mathf.Abs(s.y) * 0.002f);

            int IndexVelocity = Mathf.FloorToInt(Velocity / 5.0f);
            CD = CoefficientConst("CD", IndexVelocity, IndexV, Velocity, Spin);
            CL = CoefficientConst("CL", IndexVelocity, IndexSx, Velocity, s.x);
            CS = CoefficientConst("CS", IndexVelocity, IndexSy, Velocity, s.y);
        }
        /// <summary>
        /// Returns one coefficient by bilinear interpolation: iIndex and iValue are the speed
        /// column and speed, jIndex and jValue the spin row and signed spin. P and Q share the
        /// lower spin row and R and S the upper one, with P and R on the lower speed column. Each
        /// point holds speed in x, spin in y and the table value in z.
        /// </summary>
        private float CoefficientConst(string kind, int iIndex, int jIndex, float iValue, float jValue)
        {
            Vector3 vP = Vector3.zero;
            Vector3 vR = Vector3.zero;
            Vector3 vQ = Vector3.zero;
            Vector3 vS = Vector3.zero;
            Vector3 vA = Vector3.zero;

            int tempRightIndex1 = 0;
            int tempLeftIndex1 = 0;
            int rlFlag = 1;
            float fCoefficientValue = 0;

            // Only CL is negated. A CL table value of 0.2 returns -0.2 for a positive x spin and
            // 0.2 for a negative one, while CS, with flag 1, keeps the sign of its y spin.
            if (kind == "CL")
            {
                rlFlag = -1;
            }
            else
            {
                rlFlag = 1;	  //for CD
            }

            // Clamping to the last column makes the right neighbour equal the left, so a speed
            // past 80 reads column 16 alone instead of indexing past the array. The same applies
            // to spins of 6000 or more on the rows below.
            if (iIndex >= 16)
            {
                tempRightIndex1 = 16;
                iIndex = 16;
            }
            else if (iIndex < 0)
            {
                tempRightIndex1 = 0;
                iIndex = 0;
            }
            else
            {
                tempRightIndex1 = iIndex + 1;
            }

            if (jIndex >= 12)
            {
                tempLeftIndex1 = 12;
                jIndex = 12;
            }
            else if (jIndex < 0)
            {
                tempLeftIndex1 = 0;
                jIndex = 0;
            }
            else
            {
                tempLeftIndex1 = jIndex + 1;
            }

            // Trace for speed 47 and spin 1800: P=(45,1500), Q=(50,1500), R=(45,2000),
            // S=(50,2000).
            vP.x = iIndex * 5; vP.y = jIndex * 500;
            vQ.x = (tempRightIndex1) * 5; vQ.y = jIndex * 500;
            vR.x = iIndex * 5; vR.y = (tempLeftIndex1) * 500;
            vS.x = (tempRightIndex1) * 5; vS.y = (tempLeftIndex1) * 500;

            if (kind == "CD")
            {
                vP.z = this.CDdata[m_nCoeffisiont, jIndex, iIndex]; //P
                vQ.z = this.CDdata[m_nCoeffisiont, jIndex, tempRightIndex1]; //Q
                vR.z = this.CDdata[m_nCoeffisiont, tempLeftIndex1, iIndex]; //R
                vS.z = this.CDdata[m_nCoeffisiont, tempLeftIndex1, tempRightIndex1]; //S
            }
            else
            {
                vP.z = this.CLdata[m_nCoeffisiont, jIndex, iIndex]; //P
                vQ.z = this.CLdata[m_nCoeffisiont, jIndex, tempRightIndex1]; //Q
                vR.z = this.CLdata[m_nCoeffisiont, tempLeftIndex1, iIndex]; //R
                vS.z = this.CLdata[m_nCoeffisiont, tempLeftIndex1, tempRightIndex1]; //S
            }

            // At the far corner all four points are the same cell, so its value is used directly,
            // with the same sign rule as the interpolated case.
            if (iIndex == 16 && jIndex == 12)
            {
                if (kind == "CD")
                    fCoefficientValue = this.CDdata[m_nCoeffisiont, 12, 16];
                else if (jValue < 0)
                    fCoefficientValue = -this.CLdata[m_nCoeffisiont, 12, 16] * rlFlag;
                else
                    fCoefficientValue = this.CLdata[m_nCoeffisiont, 12, 16] * rlFlag;
            }
            else
            {

                vA.x = iValue;
                // The absolute spin places the point in the grid, matching how jIndex was found;
                // the sign is restored afterwards.
                vA.y = Mathf.Abs(jValue);
                Interpolation4(ref vP, ref vQ, ref vR, ref vS, ref vA);
                if (jValue < 0)
                    fCoefficientValue = ((float)(-vA.z)) * rlFlag;
                else
                    fCoefficientValue = vA.z * rlFlag;

            }
            return fCoefficientValue;
        }

        /// <summary>
        /// Sets vP3.z by linear interpolation between A and B along the one axis on which they
        /// differ. If A and B differ in both x and y, vP3 is left unchanged, so callers must pass
        /// points on a common line. Example: A=(45,1500,z=1), B=(50,1500,z=2) and P.x=47 give 1.4.
        /// </summary>
        private void Interpolation2(ref Vector3 vA3, ref Vector3 vB3, ref Vector3 vP3)
        {
            // Two point Linear interpolation Method

            if (vA3.x == vB3.x) //x좌표가 같은 경우
            {
                if (vA3.y == vB3.y) //y좌표가 같으면
                {
                    vP3.z = vA3.z; //P점의 z좌표값은 A점의 z좌표값과 같다.
                }
                else
                {
                    vP3.z = ((vP3.y - vA3.y) * (vB3.z - vA3.z) / (vB3.y - vA3.y)) + vA3.z;
                    //y좌표가 다른 경우 y좌표차이에 따른 z의 변화율을 계산하여 P점의 z값을 찾는다.
                }
            }
            else if (vA3.y == vB3.y)	// x좌표만 다르면
            {
                vP3.z = ((vP3.x - vA3.x) * (vB3.z - vA3.z) / (vB3.x - vA3.x)) + vA3.z;
                //x좌표만 다른 경우 x좌표차이에 따른 z의 변화율을 계산하여 P점의 z값을 찾는다.
            }
        }

        /// <summary>
        /// Computes the value at vA in two ways and averages them. The first pass interpolates
        /// along speed on both spin rows (A1 from P-Q, B1 from R-S) and then along spin. The second
        /// interpolates along spin on both speed columns (A2 from P-R, B2 from Q-S) and then along
        /// speed. Where clamping makes points coincide, Interpolation2 copies the z value, so edge
        /// cells hold their value.
        /// </summary>
        private void Interpolation4(ref Vector3 vP, ref Vector3 vQ, ref Vector3 vR, ref Vector3 vS, ref Vector3 vA)
        {
            // 4 point Linear interpolation Method
            float tempHpValue = 0;
            Vector3 vA1 = new Vector3();
            Vector3 vB1 = new Vector3();
            Vector3 vA2 = new Vector3();
            Vector3 vB2 = new Vector3();

            vA1.x = vA.x;
            vA1.y = vP.y;
            vB1.x = vA.x;
            vB1.y = vR.y;
            vA2.x = vP.x;
            vA2.y = vA.y;
            vB2.x = vQ.x;
            vB2.y = vA.y;

            Interpolation2(ref vP, ref vQ, ref vA1);
            Interpolation2(ref vR, ref vS, ref vB1);
            Interpolation2(ref vP, ref vR, ref vA2);
            Interpolation2(ref vQ, ref vS, ref vB2);
            Interpolation2(ref vA1, ref vB1, ref vA);
            // The next call overwrites vA.z, so the first result is kept here for the average.
            tempHpValue = vA.z;
            Interpolation2(ref vA2, ref vB2, ref vA);
            vA.z = (tempHpValue + vA.z) / 2;

        }


        #endregion
    }

    public static class CoefficientLoader
    {
        /// <summary>
        /// Fills datas[index, line, field] from comma-separated numbers; each line is one spin row
        /// and each field one speed column. A field is stored only when a comma follows it, so
        /// every value needs a trailing comma, and runs of commas are skipped without advancing the
        /// column. More than 13 lines or 17 fields throws out of range. Parsing uses the invariant
        /// culture, so decimals must use '.'.
        /// </summary>
        public static void Load(string filename, float[,,] datas, int index)
        {
            StreamReader sr =new StreamReader(File.Open(filename, FileMode.Open,FileAccess.Read));
            sr.BaseStream.Seek(0, SeekOrigin.Begin);
            int iIndex = 0;
            int jIndex = 0;
            while (sr.Peek() > -1)
            { 
                StringBuilder sb = new StringBuilder(sr.ReadLine().ToString());
                for (int k = 0; k < sb.Length; k++)
                {
                    if (sb[k] != ',')
                    {
                        for (int h = k; h < sb.Length; h++)
                        {
                            if (sb[h] == ',')
                            {
                                char[] tmpFailure = new char[h - k];

                                sb.CopyTo(k, tmpFailure, 0, (h - k));
                                StringBuilder tmpFail = new StringBuilder();
                                tmpFail.Append(tmpFailure);
                                float dbTemp = float.Parse(tmpFail.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                                datas[index, iIndex, jIndex] = dbTemp;
                                jIndex++;
                                // Moving k to the closing comma resumes the scan after this field;
                                // the outer loop's k++ then steps past the comma.
                                k = (h);
                                break;
                            }
                        }
                    }
                }
                // Every line, including an empty one, advances the row and restarts at column 0.
                iIndex++;
                jIndex = 0;
            }
            sr.Close();
        }
    }
}
