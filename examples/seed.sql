-- Rows the example needs: a setting, a lot with 100 spaces, an entry lane and a temporary-car charge rule.
DELETE FROM pb_sysparam; DELETE FROM tc_parkinglotinfo; DELETE FROM tc_channel; DELETE FROM tc_chargerule; DELETE FROM tc_usercrdtm_in;
INSERT INTO pb_sysparam (RecordId, ParamName, IntParam, VarCharParam) VALUES (7, '是否显示LED收费', 1, '');
INSERT INTO tc_parkinglotinfo (RecordId, ParkingLotName, ParentId, CountCw, StopCw, PrepCw) VALUES (1, 'A区', 0, 100, 0, 100);
INSERT INTO tc_chargerule (ChargeRuleID, ChargeRuleName, IsFixed) VALUES (1001, '临时车', 0);
INSERT INTO tc_channel (ChannelID, ChannelName, InOrOut, ParkingLotID, ChargeRuleID) VALUES (1, '入口1', 0, 1, 1001);
