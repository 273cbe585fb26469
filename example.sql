-- Example data: live block DEMO for user admin with every right on UID02212C, networks N1 and N2
-- with their T codes, and the panel value (UID02212A, XPN_NET_CODE) = N1 that the parent screen
-- UID02212A (not part of this project) would set.
INSERT INTO ZZLIVE (LIVE_BLOCK, LOGON_ID, LOGON_LANG) VALUES ('DEMO', 'admin', 'en');
INSERT INTO ZZRIGHT (UID_CODE, LOGON_ID, RIGHT_CODE) VALUES
    ('UID02212C', 'admin', 'ACCESS'), ('UID02212C', 'admin', 'ADDNEW'), ('UID02212C', 'admin', 'UPDATE'),
    ('UID02212C', 'admin', 'DELETE'), ('UID02212C', 'admin', 'SECURITY_CODE');
INSERT INTO PNNCDTM (PN_NET_CODE, PN_NET_NAME01) VALUES ('N1', 'North network'), ('N2', 'South network');
INSERT INTO PNTCDTM (PN_NET_CODE, PN_T_CODE, PN_T_NAME01, PN_T_TRIG, PN_T_EXPIRY, PN_T_RMKS, ZADD_USER) VALUES
    ('N1', 'T100', 'Gate alarm', 'DOOR', 30, 'Main gate', 'admin'),
    ('N1', 'T200', 'Fire panel', 'SMOKE', 60, '', 'admin'),
    ('N1', 'T300', 'Server room', 'HEAT', 90, 'Level 2', 'admin'),
    ('N2', 'T900', 'Dock light', 'MOTION', 15, '', 'admin');
INSERT INTO ZZPANEL (LIVE_BLOCK, UID_CODE, PANEL_KEY, PANEL_VALUE) VALUES ('DEMO', 'UID02212A', 'XPN_NET_CODE', 'N1');
