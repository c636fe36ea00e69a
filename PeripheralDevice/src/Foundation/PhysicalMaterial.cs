/*
 * Loads ground and shot constants from four XML files in the streaming-assets Data folder and
 * serves them to callers. physical_const.xml gives nine coefficient tables per ground attribute.
 * physical_setting.xml gives the fixed time and per-level green and wind factors.
 * shot_angle_const.xml and rolling_const.xml give multiplier tables by angle and by speed, which
 * Load sorts by key and which Get_CBR_CBF and Get_CF interpolate to scale a caller's value. The
 * constructor runs Load, so lookups are ready once an instance exists.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Foundation
{
    public class PhysicalMaterial
    {
        #region Property

        /// <summary>
        /// A whole number read from Data/FixedTime in physical_setting.xml; only Load sets it.
        /// </summary>
        public int fixedTime { get; private set; }


        #endregion

        #region Field

        private string Dir_Path = Application.streamingAssetsPath + "/Data";
        private string fileName = "physical_const.xml";


        /// <summary>
        /// Nine tables keyed by ground attribute, one per DataType member. Load writes one entry
        /// for each index it casts to an attribute, and the Get methods throw KeyNotFoundException
        /// for any key it did not write.
        /// </summary>
        private Dictionary<Define.GroundAttributes, float> CBR = new Dictionary<Define.GroundAttributes, float>();
        private Dictionary<Define.GroundAttributes, float> CBF = new Dictionary<Define.GroundAttributes, float>();
        private Dictionary<Define.GroundAttributes, float> CSS = new Dictionary<Define.GroundAttributes, float>();
        private Dictionary<Define.GroundAttributes, float> CSV = new Dictionary<Define.GroundAttributes, float>();
        private Dictionary<Define.GroundAttributes, float> CF = new Dictionary<Define.GroundAttributes, float>();
        private Dictionary<Define.GroundAttributes, float> CWV = new Dictionary<Define.GroundAttributes, float>();
        private Dictionary<Define.GroundAttributes, float> CRF = new Dictionary<Define.GroundAttributes, float>();
        private Dictionary<Define.GroundAttributes, float> RCBR = new Dictionary<Define.GroundAttributes, float>();
        private Dictionary<Define.GroundAttributes, float> RCBF = new Dictionary<Define.GroundAttributes, float>();

        /// <summary>
        /// Parallel lists: entry i of cbrAngle and cbfAngle belongs to angleRate[i]. Load sorts all
        /// three together by angleRate in ascending order, and Get_CBR_CBF relies on that order.
        /// </summary>
        private List<float> angleRate = new List<float>();
        private List<float> cbrAngle = new List<float>();
        private List<float> cbfAngle = new List<float>();

        /// <summary>
        /// Same pairing for cfVel against velRate, sorted by velRate.
        /// </summary>
        private List<float> velRate = new List<float>();
        private List<float> cfVel = new List<float>();

        /// <summary>
        /// Keyed by the Level attribute of the GreenFactor and WindFactor nodes; the getters return
        /// 1 for a level that has no node.
        /// </summary>
        private Dictionary<Define.PlayerLevel, float> greenFactor = new Dictionary<Define.PlayerLevel, float>();
        private Dictionary<Define.PlayerLevel, float> windFactor = new Dictionary<Define.PlayerLevel, float>();
        #endregion

        #region Method

        public PhysicalMaterial()
        {
            Load();
        }

        /// <summary>
        /// Maps a DataType to its table. CRF has no case of its own and is reached through the
        /// default branch.
        /// </summary>
        private float GetData(Define.GroundAttributes attribute, DataType dataType)
        {
            switch (dataType)
            {
                case DataType.CBR:
                    return CBR[attribute];
                case DataType.CBF:
                    return CBF[attribute];
                case DataType.CSS:
                    return CSS[attribute];
                case DataType.CSV:
                    return CSV[attribute];
                case DataType.CF:
                    return CF[attribute];
                case DataType.CWV:
                    return CWV[attribute];
                case DataType.RCBR:
                    return RCBR[attribute];
                case DataType.RCBF:
                    return RCBF[attribute];
                default:
                    return CRF[attribute];
            }
        }

        /// <summary>
        /// The indexer adds a missing key or overwrites an existing one, so calling Load again does
        /// not throw here.
        /// </summary>
        private void SetData(Define.GroundAttributes attribute, DataType dataType, float value)
        {
            switch (dataType)
            {
                case DataType.CBR:
                    CBR[attribute] = value;
                    break;
                case DataType.CBF:
                    CBF[attribute] = value;
                    break;
                case DataType.CSS:
                    CSS[attribute] = value;
                    break;
                case DataType.CSV:
                    CSV[attribute] = value;
                    break;
                case DataType.CF:
                    CF[attribute] = value;
                    break;
                case DataType.CWV:
                    CWV[attribute] = value;
                    break;
                case DataType.CRF:
                    CRF[attribute] = value;
                    break;
                case DataType.RCBR:
                    RCBR[attribute] = value;
                    break;
                case DataType.RCBF:
                    RCBF[attribute] = value;
                    break;
            }
        }

        /// <summary>
        /// Load can also be called after construction. The factor dictionaries and lists are
        /// cleared before they are filled, so a reload replaces their contents rather than
        /// appending to them.
        /// </summary>
        public void Load()
        {
            XMLBase xml = XMLBase.LoadFile(Dir_Path + "/" + fileName);
            string path = "Attributes/{0}/{1}";
            // Each index from 0 to Length-1 is cast to the enum, and its name builds the path, for
            // example Attributes/{attribute name}/CBR. DataType's members run from 0 to 8, so all
            // nine tables are covered.
            int attributeLength = Enum.GetValues(typeof(Define.GroundAttributes)).Length;
            int dataTypeLength = Enum.GetValues(typeof(DataType)).Length;
            for (int i = 0; i < attributeLength; i++)
            {
                for (int j = 0; j < dataTypeLength; j++)
                {
                    float value = xml.GetFloat(string.Format(path, ((Define.GroundAttributes)i).ToString(), ((DataType)j).ToString()), 0);
                    SetData((Define.GroundAttributes)i, (DataType)j, value);
                }
            }

            var originXml = new XmlDocument();
            // XmlDocument.Load throws if the file is missing or malformed; nothing here catches
            // it, so the exception reaches the caller, including the constructor.
            originXml.Load(Application.streamingAssetsPath + "/Data/physical_setting.xml");

            // SelectSingleNode returns null when the node is absent, which makes this line throw.
            // int.Parse also rejects a value that is not an integer.
            fixedTime = int.Parse(originXml.SelectSingleNode("Data/FixedTime").InnerText);

            greenFactor.Clear();
            XmlNodeList factors = originXml.SelectNodes("Data/GreenFactor");
            for (int i = 0, max = factors.Count; i < max; i++)
            {
                // Level is an integer attribute cast to PlayerLevel. Dictionary.Add throws on a
                // second node with the same level, and the Clear above prevents that across
                // reloads.
                Define.PlayerLevel level = (Define.PlayerLevel)int.Parse(factors[i].Attributes["Level"].Value);
                float value = float.Parse(factors[i].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                greenFactor.Add(level, value);
            }

            windFactor.Clear();
            factors = originXml.SelectNodes("Data/WindFactor");
            for (int i = 0, max = factors.Count; i < max; i++)
            {
                Define.PlayerLevel level = (Define.PlayerLevel)int.Parse(factors[i].Attributes["Level"].Value);
                float value = float.Parse(factors[i].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                windFactor.Add(level, value);
            }

            angleRate.Clear();
            cbrAngle.Clear();
            cbfAngle.Clear();
            originXml = new XmlDocument();
            originXml.Load(Application.streamingAssetsPath + "/Data/shot_angle_const.xml");
            factors = originXml.SelectNodes("Const/Angle");
            for (int i = 0, max = factors.Count; i < max; i++)
            {
                // Each Angle node gives its key in the Value attribute and its rates in CBR and
                // CBF child elements, all parsed with the invariant culture.
                float rate = float.Parse(factors[i].Attributes["Value"].Value, System.Globalization.CultureInfo.InvariantCulture);
                float cbr = float.Parse(factors[i].SelectSingleNode("CBR").InnerText, System.Globalization.CultureInfo.InvariantCulture);
                float cbf = float.Parse(factors[i].SelectSingleNode("CBF").InnerText, System.Globalization.CultureInfo.InvariantCulture);
                angleRate.Add(rate);
                cbrAngle.Add(cbr);
                cbfAngle.Add(cbf);
            }
            // Exchange sort on angleRate that swaps the CBR and CBF entries in step, so each rate
            // stays paired with its angle. Keys must be ascending, because Get_CBR_CBF takes the
            // last key below the angle as the lower end of its span.
            for (int i = 0, max = angleRate.Count; i < max; i++)
            {
                for (int j = i + 1; j < max; j++)
                {
                    if (angleRate[i] > angleRate[j])
                    {
                        float s = angleRate[i];
                        angleRate[i] = angleRate[j];
                        angleRate[j] = s;

                        s = cbrAngle[i];
                        cbrAngle[i] = cbrAngle[j];
                        cbrAngle[j] = s;

                        s = cbfAngle[i];
                        cbfAngle[i] = cbfAngle[j];
                        cbfAngle[j] = s;
                    }
                }
            }

            velRate.Clear();
            cfVel.Clear();
            originXml = new XmlDocument();
            originXml.Load(Application.streamingAssetsPath + "/Data/rolling_const.xml");
            factors = originXml.SelectNodes("Const/Speed");
            for (int i = 0, max = factors.Count; i < max; i++)
            {
                float rate = float.Parse(factors[i].Attributes["Value"].Value, System.Globalization.CultureInfo.InvariantCulture);
                float cf = float.Parse(factors[i].SelectSingleNode("CF").InnerText, System.Globalization.CultureInfo.InvariantCulture);
                velRate.Add(rate);
                cfVel.Add(cf);
            }
            // Same paired sort for the speed table.
            for (int i = 0, max = velRate.Count; i < max; i++)
            {
                for (int j = i + 1; j < max; j++)
                {
                    if (velRate[i] > velRate[j])
                    {
                        float s = velRate[i];
                        velRate[i] = velRate[j];
                        velRate[j] = s;

                        s = cfVel[i];
                        cfVel[i] = cfVel[j];
                        cfVel[j] = s;
                    }
                }
            }
        }

        /// <summary>
        /// Multiplies cBR and cBF in place by rates from the angle table. index ends on the last
        /// entry whose key is strictly below angle. At or below the first key the first rates
        /// apply, past the last key the last rates apply, and otherwise the rates are interpolated.
        /// Keys 10, 20 and 30 with CBR rates 1.0, 0.8 and 0.6 and an angle of 25 give index 1,
        /// fraction 0.5 and a rate of 0.7. An empty table throws on cbrAngle[0].
        /// </summary>
        public void Get_CBR_CBF(float angle, ref float cBR, ref float cBF)
        {
            int index = -1;
            int length = angleRate.Count - 1;
            for (int i = 0; i <= length; i++)
            {
                // With ascending keys, i > index always holds, so the loop keeps the last match
                // rather than stopping at the first.
                if (i > index && angleRate[i] < angle)
                {
                    index = i;
                }
            }
            float cbrRate = 1;
            float cbfRate = 1;
            if (index == -1)
            {
                cbrRate = cbrAngle[0];
                cbfRate = cbfAngle[0];
            }
            else if (index == length)
            {
                cbrRate = cbrAngle[length];
                cbfRate = cbfAngle[length];
            }
            else
            {
                // The fraction lies above 0 and up to 1 within the span; an angle equal to the
                // upper key gives 1 and that key's rates.
                float value = (angle - angleRate[index]) / (angleRate[index + 1] - angleRate[index]);
                cbrRate = Mathf.Lerp(cbrAngle[index], cbrAngle[index + 1], value);
                cbfRate = Mathf.Lerp(cbfAngle[index], cbfAngle[index + 1], value);
            }

            cBR = cBR * cbrRate;
            cBF = cBF * cbfRate;
        }

        /// <summary>
        /// Same lookup as Get_CBR_CBF on the speed table, scaling cF in place. A speed at or below
        /// the first key uses the first rate, and one above the last key uses the last rate.
        /// </summary>
        public void Get_CF(float vel, ref float cF)
        {
            int index = -1;
            int length = velRate.Count - 1;
            for (int i = 0; i <= length; i++)
            {
                if (i > index && velRate[i] < vel)
                {
                    index = i;
                }
            }
            float cfRate = 1;
            if (index == -1)
            {
                cfRate = cfVel[0];
            }
            else if (index == length)
            {
                cfRate = cfVel[length];
            }
            else
            {
                float value = (vel - velRate[index]) / (velRate[index + 1] - velRate[index]);
                cfRate = Mathf.Lerp(cfVel[index], cfVel[index + 1], value);
            }
            cF = cF * cfRate;
        }

        /// <summary>
        /// Logs an error and returns 1 when the level was not loaded, instead of throwing.
        /// </summary>
        public float GetGreenFactor(Define.PlayerLevel level)
        {
            if (greenFactor.ContainsKey(level))
            {
                return greenFactor[level];
            }
            else
            {
                Debug.LogError("something is wrong : no green factor has this level");
                return 1.0f;
            }
        }

        public float GetWindFactor(Define.PlayerLevel level)
        {
            if (windFactor.ContainsKey(level))
            {
                return windFactor[level];
            }
            else
            {
                Debug.LogError("something is wrong : no wind factor has this level");
                return 1.0f;
            }
        }

        /// <summary>
        /// Each getter reads one table directly and throws KeyNotFoundException for an attribute
        /// that Load did not write.
        /// </summary>
        public float GetCBR(Define.GroundAttributes groundAttribute) { return CBR[groundAttribute]; }
        public float GetCBF(Define.GroundAttributes groundAttribute) { return CBF[groundAttribute]; }
        public float GetCSS(Define.GroundAttributes groundAttribute) { return CSS[groundAttribute]; }
        public float GetCSV(Define.GroundAttributes groundAttribute) { return CSV[groundAttribute]; }
        public float GetCF(Define.GroundAttributes groundAttribute) { return CF[groundAttribute]; }
        public float GetCWV(Define.GroundAttributes groundAttribute) { return CWV[groundAttribute]; }
        public float GetCRF(Define.GroundAttributes groundAttribute) { return CRF[groundAttribute]; }

        public float GetRCBR(Define.GroundAttributes groundAttribute) { return RCBR[groundAttribute]; }
        public float GetRCBF(Define.GroundAttributes groundAttribute) { return RCBF[groundAttribute]; }


        /// <summary>
        /// The setters add or overwrite the value for an attribute; SetCLL writes the CSS table and
        /// SetCMM the CSV table. A later Load replaces these values with those from the file.
        /// </summary>
        public void SetCBR(Define.GroundAttributes groundAttribute, float value) { CBR[groundAttribute] = value; }
        public void SetCBF(Define.GroundAttributes groundAttribute, float value) { CBF[groundAttribute] = value; }
        public void SetCLL(Define.GroundAttributes groundAttribute, float value) { CSS[groundAttribute] = value; }
        public void SetCMM(Define.GroundAttributes groundAttribute, float value) { CSV[groundAttribute] = value; }
        public void SetCF(Define.GroundAttributes groundAttribute, float value) { CF[groundAttribute] = value; }
        public void SetCWV(Define.GroundAttributes groundAttribute, float value) { CWV[groundAttribute] = value; }
        public void SetCRF(Define.GroundAttributes groundAttribute, float value) { CRF[groundAttribute] = value; }

        public void SetRCBR(Define.GroundAttributes groundAttribute, float value) { RCBR[groundAttribute] = value; }
        public void SetRCBF(Define.GroundAttributes groundAttribute, float value) { RCBF[groundAttribute] = value; }

        #endregion

        /// <summary>
        /// Member names double as XML element names in Load's path, so renaming one changes which
        /// element is read. Their values 0 to 8 are the indices Load casts from.
        /// </summary>
        private enum DataType
        {
            CBR, CBF, CSS, CSV, CF, CWV, CRF, RCBR, RCBF
        }
    }
}
