/*
 * Process-wide static holder for the current pb_operator, pb_rolegroup and pb_mstation models,
 * plus a start time and three decimal totals, all readable and writable from anywhere without
 * locking. Each model starts as a new empty instance, so reads return an object until a caller
 * assigns null.
 */
using System;
using DormeVo.Model;

namespace DormeVo.Commons
{
    public class OperatorInfo
    {
        private static pb_operator model_operator = new pb_operator();

        public static pb_operator Model_operator
        {
            get
            {
                return model_operator;
            }
            set
            {
                model_operator = value;
            }
        }
        private static pb_rolegroup model_role = new pb_rolegroup();

        public static pb_rolegroup Model_role
        {
            get
            {
                return model_role;
            }
            set
            {
                model_role = value;
            }
        }
        private static pb_mstation model_mstation = new pb_mstation();
        public static pb_mstation Model_mstation
        {
            get
            {
                return model_mstation;
            }
            set
            {
                model_mstation = value;
            }
        }
        /// <summary>
        /// Set when the class's static fields are initialized, not at any later sign-in, unless a
        /// caller assigns it.
        /// </summary>
        public static DateTime OnWorkTime = DateTime.Now;
        public static decimal TotalMoney = 0M;
        public static decimal IsmyChargeMoney = 0M;
        public static decimal SumMoney = 0M;


    }
}
