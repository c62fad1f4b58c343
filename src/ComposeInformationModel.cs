/*
 * Keeps per-product compose configuration rows, which ComposeMessage looks up by product id, and
 * derives three six-entry lookup arrays from each row's flat type/param fields.
 * OnInformationHanlder fills those arrays before it hands the row to the base handler. Until that
 * hook has run, GetParam, GetConditionLanguage and GetConditionActive return 0, null and false.
 * Each condition row n uses typeN0 as its on/off switch and paramN0 as its target value, and
 * builds a language key from typeN1, paramN1, typeN2 and paramN2.
 */
using UnityEngine;

public class ComposeInformationModel : CollectionSingleton<ComposeInformationModel, ComposeInformationModel.ComposeInformation, int> {
    public class ComposeInformation {
        public int productID;
        public int level;
        public int weight;
        public int costKey;
        public int costValue;
        public int type00;
        public int param00;
        public int type01;
        public int param01;
        public int type02;
        public int param02;
        public int type10;
        public int param10;
        public int type11;
        public int param11;
        public int type12;
        public int param12;
        public int type20;
        public int param20;
        public int type21;
        public int param21;
        public int type22;
        public int param22;
        public int type30;
        public int param30;
        public int type31;
        public int param31;
        public int type32;
        public int param32;
        /// <summary>
        /// Rows 4 and 5 are fixed at zero, so conditions 4 and 5 are always inactive and their
        /// target params are 0.
        /// </summary>
        public int type40 { get { return 0; } }
        public int param40 { get { return 0; } }
        public int type41 { get { return 0; } }
        public int param41 { get { return 0; } }
        public int type42 { get { return 0; } }
        public int param42 { get { return 0; } }
        public int type50 { get { return 0; } }
        public int param50 { get { return 0; } }
        public int type51 { get { return 0; } }
        public int param51 { get { return 0; } }
        public int type52 { get { return 0; } }
        public int param52 { get { return 0; } }
        public int price;
        private bool[] m_ConditionsActive = new bool[6];
        private int[] m_Params = new int[6];
        private string[] m_ConditionsLanguage = new string[6];
        /// <summary>
        /// Copies the first param of each row. ComposeMessage writes these values as the progress
        /// of every condition when all tasks are completed at once.
        /// </summary>
        public void SetParams() {
            m_Params[0] = param00;
            m_Params[1] = param10;
            m_Params[2] = param20;
            m_Params[3] = param30;
            m_Params[4] = param40;
            m_Params[5] = param50;
        }
        /// <summary>
        /// Valid indexes are 0 to 5; any other index throws IndexOutOfRangeException.
        /// </summary>
        public int GetParam(int index) {
            return m_Params[index];
        }
        public string GetConditionLanguage(int index) {
            return m_ConditionsLanguage[index];
        }
        /// <summary>
        /// param00 is not part of the key. For example type00=3, type01=1, param01=10, type02=0,
        /// param02=0 gives "COMPOSE_3_1_10_0_0".
        /// </summary>
        public void SetConditionsLanguage() {
            string prefix = "COMPOSE_";
            m_ConditionsLanguage[0] = prefix + type00 + "_" + type01 + "_" + param01 + "_" + type02 + "_" + param02;
            m_ConditionsLanguage[1] = prefix + type10 + "_" + type11 + "_" + param11 + "_" + type12 + "_" + param12;
            m_ConditionsLanguage[2] = prefix + type20 + "_" + type21 + "_" + param21 + "_" + type22 + "_" + param22;
            m_ConditionsLanguage[3] = prefix + type30 + "_" + type31 + "_" + param31 + "_" + type32 + "_" + param32;
            m_ConditionsLanguage[4] = prefix + type40 + "_" + type41 + "_" + param41 + "_" + type42 + "_" + param42;
            m_ConditionsLanguage[5] = prefix + type50 + "_" + type51 + "_" + param51 + "_" + type52 + "_" + param52;
        }
        /// <summary>
        /// A condition counts as active only when its first type is non-zero.
        /// </summary>
        public void SetConditionsActive() {
            m_ConditionsActive[0] = (!(type00 == 0));
            m_ConditionsActive[1] = (!(type10 == 0));
            m_ConditionsActive[2] = (!(type20 == 0));
            m_ConditionsActive[3] = (!(type30 == 0));
            m_ConditionsActive[4] = (!(type40 == 0));
            m_ConditionsActive[5] = (!(type50 == 0));
        }
        public bool GetConditionActive(int index) {
            return m_ConditionsActive[index];
        }
    }
    protected override int indexerFieldID {
        get { return 1; }
    }
    protected override bool OnInformationHanlder(ComposeInformation information) {
        information.SetConditionsLanguage();
        information.SetParams();
        information.SetConditionsActive();
        return base.OnInformationHanlder(information);
    }
}
