-- The service log that Service1 writes through DAL: one row for each leg of a call.
CREATE TABLE IF NOT EXISTS ServiceLog (
    Id INT AUTO_INCREMENT PRIMARY KEY,
    RequestUri VARCHAR(500),
    RequestMessage LONGTEXT,
    ResMessage LONGTEXT,
    RequestTime DATETIME DEFAULT CURRENT_TIMESTAMP,
    ResponseTime DATETIME NULL
);

DELIMITER //

CREATE OR REPLACE PROCEDURE sp_TPA_InsertServiceLog(IN RequestUri VARCHAR(500), IN RequestMessage LONGTEXT)
BEGIN
    INSERT INTO ServiceLog (RequestUri, RequestMessage) VALUES (RequestUri, RequestMessage);
    SELECT LAST_INSERT_ID();
END //

CREATE OR REPLACE PROCEDURE SP_UpdateLogs(IN Id INT, IN ResMessage LONGTEXT)
BEGIN
    UPDATE ServiceLog l SET l.ResMessage = ResMessage, l.ResponseTime = NOW() WHERE l.Id = Id;
END //

DELIMITER ;
