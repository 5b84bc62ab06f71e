// Stand-in for the licence service that RalvaVio (013) asks before it starts (class Licenca:
// testa_periodo(), valida_licenca()). The real service and its keys are not part of this source and
// can't be had, so this stand-in always refuses: the check is always due, and the answer is always
// "0" (refused). No key, setting, date or start makes it pass.
using System;

namespace RalvaVio
{
    class Licenca
    {
        /// <summary>1 when the licence must be checked now: always, here.</summary>
        public Int32 testa_periodo()
        {
            return 1;
        }

        /// <summary>"1" valid, "2" free key, "3" invalid key, "4" bad install id, "0" refused: always "0" here.</summary>
        public String valida_licenca()
        {
            return "0";
        }
    }
}
